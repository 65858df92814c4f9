using SynoTia.Components.Layout;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace SynoTia.Components.Profile;

[Route("/AboutUs")]
public class AboutUs: AppComponnetBase
{
    private const string PageMarkup =
        "<div id=\"content\"><header class=\"default heade-sticky\"><div class=\"un-title-page go-back\"><a href=\"/\" class=\"icon\"><i class=\"ri-arrow-drop-right-line\"></i></a>\r\n            <h1>درباره ما</h1></div>\r\n        <div class=\"un-block-right\"><a href=\"page-help.html\" class=\"btn btn-box-icon bg-snow text-dark\"><i class=\"ri-chat-1-line\"></i></a></div></header>\r\n    <div class=\"space-sticky\"></div>\r\n\r\n    \r\n    " +
        "<section class=\"un-brand-about margin-t-10\"><img class=\"brand_img light-mode\" src=\"/icon.png\" alt=\"همه ابزار\">\r\n        <img class=\"brand_img dark-mode\" src=\"/icon.png\" alt=\"همه ابزار\">\r\n        <p>نسخه 1.0.0 - حقوق © همه ابزار</p></section>\r\n\r\n    \r\n    " +
        "<section class=\"about-section\"><div class=\"descriptio\"><h2>درباره همه ابزار</h2>\r\n            <p>همه ابزار یک پلتفرم پیشرفته است که خدمات متنوعی را در حوزه مهندسی، هوش مصنوعی، و سلامت به کاربران ارائه می\u200cدهد. این پلتفرم با هدف ساده\u200cسازی دسترسی به ابزارهای مدرن و کارآمد برای دانشجویان، متخصصان و افراد علاقه\u200cمند به یادگیری طراحی شده است.</p>\r\n            <h2>چه خدماتی ارائه می\u200cدهیم</h2>\r\n            <p>ما در همه ابزار، مجموعه\u200cای از خدمات زیر را به کاربران خود ارائه می\u200cکنیم:</p>\r\n            <ul><li>ابزارهای مهندسی: شامل ابزارهای طراحی و محاسبات پیشرفته برای مهندسان.</li>\r\n                <li>پلتفرم\u200cهای هوش مصنوعی: ابزارهایی برای تحلیل داده\u200cها، یادگیری ماشین و پردازش زبان طبیعی.</li>\r\n                <li>ابزارهای سلامت: دسترسی به اطلاعات پزشکی، مدیریت سلامت شخصی و تمرینات فیتنس.</li>\r\n                <li>مدیریت پروژه: ابزارهایی برای برنامه\u200cریزی، پیگیری و اجرای پروژه\u200cها.</li></ul></div>\r\n\r\n        \r\n        " +
        "<div class=\"un-navMenu-default without-icon py-0\"><ul class=\"nav flex-column\"><li class=\"nav-item\"><a class=\"nav-link\" href=\"javascript:void(0)\"><div class=\"item-content-link\"><h3 class=\"link-title\">چه خبر جدیدی داریم؟</h3></div>\r\n                        <div class=\"other-cc\"><span class=\"badge-text\">1.0</span>\r\n                            <div class=\"icon-arrow\"><i class=\"ri-arrow-drop-left-line\"></i></div></div></a></li>\r\n" +
        "                <li class=\"nav-item\"><a class=\"nav-link\" href=\"javascript:void(0)\"><div class=\"item-content-link\"><h3 class=\"link-title\">تیم توسعه</h3></div>\r\n                        <div class=\"other-cc\"><span class=\"badge-text\"></span>\r\n                            <div class=\"icon-arrow\"><i class=\"ri-arrow-drop-left-line\"></i></div></div></a></li>\r\n" +
        "                <li class=\"nav-item\"><a class=\"nav-link\" href=\"javascript:void(0)\"><div class=\"item-content-link\"><h3 class=\"link-title\">پروژه\u200cهای ما</h3></div>\r\n                        <div class=\"other-cc\"><span class=\"badge-text\"></span>\r\n                            <div class=\"icon-arrow\"><i class=\"ri-arrow-left-up-line size-18\"></i></div></div></a></li>\r\n" +
        "                <li class=\"nav-item\"><a class=\"nav-link\" href=\"javascript:void(0)\"><div class=\"item-content-link\"><h3 class=\"link-title\">شرایط استفاده</h3></div>\r\n                        <div class=\"other-cc\"><span class=\"badge-text\"></span>\r\n                            <div class=\"icon-arrow\"><i class=\"ri-arrow-left-up-line size-18\"></i></div></div></a></li></ul></div></section>\r\n\r\n    \r\n    " +
        "<section class=\"copyright-mark margin-t-40\"><div class=\"content\"><img class=\"logo-gray\" src=\"/icon.png\" alt=\"لوگو همه ابزار\">\r\n            <p class=\"margin-b-20\">حق چاپ © همه ابزار 2025 - توسعه توسط علی نمونه</p></div>\r\n        <ul class=\"nav social-networks-footer\"><a class=\"nav-link facebook\" href=\"https://facebook.com\"><i class=\"ri-facebook-circle-fill\"></i></a>\r\n            <a class=\"nav-link instagram\" href=\"https://instagram.com\"><i class=\"ri-instagram-fill\"></i></a>\r\n            <a class=\"nav-link youtube\" href=\"https://youtube.com\"><i class=\"ri-youtube-fill\"></i></a>\r\n            <a class=\"nav-link twitter\" href=\"https://twitter.com\"><i class=\"ri-twitter-fill\"></i></a></ul></section></div>";

    /// <summary>
    /// Overrides the render method directly rather than using Razor markup. With nothing
    /// conditional on the page there is only one frame to emit.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence 0 is the only frame. Because the string is a constant, diffing on a re-render
        // finds nothing to change. Markup content is static HTML, so Blazor cannot attach handlers
        // or bindings to anything inside it; adding interactive elements would mean building them
        // as separate frames.
        builder.AddMarkupContent(0, PageMarkup);
    }
}
