/*
 * Renders the app's fixed top bar as one static block of markup: the logo link with light and dark
 * variants, the activity and profile links, and a button that opens the sidebar menu modal.
 * Nothing here reads component state, so every render produces the same output.
 */
using Microsoft.AspNetCore.Components.Rendering;

namespace SynoTia.Components.Layout
{
    public class AppHeader: AppComponnetBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The whole header is a single raw HTML frame at sequence 0. The button's
            // data-bs-target points at #mdllSidebar-connected, the id NavMenu gives its sidebar
            // modal, so renaming either one leaves the menu button opening nothing.
            builder.AddMarkupContent(0,
                "<header class=\"default heade-sticky border-b-gradient\"><a href=\"index.html\"><div class=\"un-item-logo\"><img class=\"logo-img light-mode\" src=\"images/logo_b.svg\" alt>\r\n" +
                "            <img class=\"logo-img dark-mode\" src=\"images/logo-white.svg\" alt></div></a>\r\n" +
                "    <div class=\"un-block-right\"><div class=\"un-notification\"><a href=\"page-activity.html\" aria-label=\"activity\"><i class=\"ri-notification-line\"></i></a>\r\n" +
                "            <span class=\"bull-activity\"></span></div>\r\n" +
                "        <div class=\"un-user-profile\"><a href=\"page-my-profile.html\" aria-label=\"profile\"><picture><source srcset=\"images/avatar/11.webp\" type=\"image/webp\">\r\n" +
                "                    <img class=\"img-avatar\" src=\"images/avatar/11.jpg\" alt></picture></a></div>\r\n" +
                "        \r\n" +
                "        <div class=\"menu-sidebar\"><button type=\"button\" name=\"sidebarMenu\" aria-label=\"sidebarMenu\" class=\"btn\" data-bs-toggle=\"modal\" data-bs-target=\"#mdllSidebar-connected\"><svg xmlns=\"http://www.w3.org/2000/svg\" width=\"19\" height=\"9.3\" viewBox=\"0 0 19 9.3\"><g id=\"Group_8081\" data-name=\"Group 8081\" transform=\"translate(-329 -37)\"><rect id=\"Rectangle_3986\" data-name=\"Rectangle 3986\" width=\"19\" height=\"2.3\" rx=\"1.15\" transform=\"translate(329 37)\" fill=\"#222032\"></rect>\r\n" +
                "                        <rect id=\"Rectangle_3987\" data-name=\"Rectangle 3987\" width=\"19\" height=\"2.3\" rx=\"1.15\" transform=\"translate(329 44)\" fill=\"#222032\"></rect></g></svg></button></div></div></header>");
        }
    }
}
