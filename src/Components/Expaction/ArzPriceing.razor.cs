/*
 * Fetches a JSON price feed once and renders it as three card grids: gold, currencies and
 * cryptocurrencies. OnInitializedAsync downloads the feed with the injected HttpClient and parses
 * it into prices. Until that finishes, and permanently if it throws, prices stays null and
 * BuildRenderTree shows only the heading and a waiting line. Once prices is set, each section
 * walks one array of the parsed object and draws one card per item from its date, time, name,
 * price, unit and change_percent fields.
 */
using SynoTia.Components.Layout;
using Microsoft.AspNetCore.Components;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace SynoTia.Components.Expaction
{
    [Route("/gold-prices")]
    public class ArzPriceing : AppComponnetBase
    {

        /// <summary>
        /// Holds the whole parsed feed; null means nothing has been parsed yet, and the render
        /// method branches on exactly that.
        /// </summary>
        private JObject? prices;
        /// <summary>
        /// Used only by OnInitializedAsync, for the single download.
        /// </summary>
        [Inject] private HttpClient Http { get; set; }
        /// <summary>
        /// Sequence numbers are fixed per source position so Blazor's diff can match elements
        /// between renders; each loop body reuses the same numbers on every iteration.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.AddMarkupContent(0, "<h3 class=\"text-center mb-4\">🏅 قیمت طلا، ارز و ارزهای دیجیتال 💰</h3>");

            // Blazor renders once while the awaited download in OnInitializedAsync is pending, so
            // this branch is what the first render shows; a failed download leaves it showing.
            if (prices == null)
            {
                __builder.AddMarkupContent(1, "<p>در حال دریافت داده‌ها...</p>");
            }
            else
            {
                // This outer row div stays open across all three sections and is only closed by
                // the last CloseElement at the end of the else branch.
                __builder.OpenElement(2, "div");
                __builder.AddAttribute(3, "class", "row");
                __builder.OpenElement(5, "div");
                __builder.AddAttribute(6, "class", "col-md-10 mb-4");
                __builder.AddMarkupContent(8, "<h4 class=\"text-center mb-3\"><i class=\"fas fa-coins\"></i> قیمت طلا و سکه</h4>\r\n            ");
                __builder.OpenElement(9, "div");
                __builder.AddAttribute(10, "class", "row");
                // Expects prices to have a "gold" key holding an array whose elements are objects
                // read by field name. The same structure repeats for "currency" and
                // "cryptocurrency" below, differing only in key, heading and sequence numbers.
                foreach (JToken goldItem in prices["gold"])
                {
                    // Each card nests a column div, a card div and a card-body div, then an h5 and
                    // two p elements inside the body. The three CloseElement calls after the
                    // second p close the body, the card and the column, in that order.
                    __builder.OpenElement(12, "div");
                    __builder.AddAttribute(13, "class", "col-md-4 mb-3");
                    __builder.AddAttribute(14, "style", "background-color:transparent");
                    __builder.OpenElement(16, "div");
                    __builder.AddAttribute(17, "class", "card h-100 shadow-sm");
                    __builder.AddAttribute(18, "style", "background-color:transparent");
                    __builder.OpenElement(20, "div");
                    __builder.AddAttribute(21, "class", "card-body");
                    __builder.AddAttribute(22, "style", "background-color:transparent");
                    __builder.OpenElement(24, "h5");
                    __builder.AddAttribute(25, "class", "card-title");
                    __builder.AddMarkupContent(27, "<i class=\"fas fa-calendar-alt\"></i> ");
                    // AddContent receives the JToken itself, so the text shown is the token's
                    // string form; a missing field yields null and renders as empty text.
                    __builder.AddContent(28, goldItem["date"]);
                    __builder.AddContent(29, " - ");
                    __builder.AddContent(30, goldItem["time"]);
                    __builder.CloseElement();
                    __builder.AddMarkupContent(31, "\r\n                                ");
                    __builder.OpenElement(32, "p");
                    __builder.AddAttribute(33, "class", "card-text");
                    __builder.AddMarkupContent(35, "<i class=\"fas fa-tag\"></i> ");
                    __builder.AddContent(36, goldItem["name"]);
                    __builder.AddContent(37, ": ");
                    __builder.AddContent(38, goldItem["price"]);
                    __builder.AddContent(39, " ");
                    __builder.AddContent(40, goldItem["unit"]);
                    __builder.CloseElement();
                    __builder.AddMarkupContent(41, "\r\n                                ");
                    __builder.OpenElement(42, "p");
                    __builder.AddAttribute(43, "class", "card-text");
                    __builder.AddMarkupContent(45, "<i class=\"fas fa-chart-line\"></i> تغییر: ");
                    // The percentage value is shown as the feed gives it; the % sign comes from
                    // the markup right after it, not from any formatting here.
                    __builder.AddContent(46, goldItem["change_percent"]);
                    __builder.AddMarkupContent(47, "%\r\n                                ");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }

                // Closes the inner row opened for the gold items, then the gold column; the outer
                // row from the start of the branch stays open.
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(48, "\r\n\r\n        \r\n        ");
                __builder.OpenElement(49, "div");
                __builder.AddAttribute(50, "class", "col-md-10 mb-4");
                __builder.AddMarkupContent(52, "<h4 class=\"text-center mb-3\"><i class=\"fas fa-dollar-sign\"></i> قیمت ارزها</h4>\r\n            ");
                __builder.OpenElement(53, "div");
                __builder.AddAttribute(54, "class", "row");
                // Same card layout as the gold section, fed from the "currency" array.
                foreach (JToken currencyItem in prices["currency"])
                {
                    __builder.OpenElement(56, "div");
                    __builder.AddAttribute(57, "class", "col-md-4 mb-3 ");
                    __builder.AddAttribute(58, "style", "background-color:transparent");
                    __builder.OpenElement(60, "div");
                    __builder.AddAttribute(61, "class", "card h-100 shadow-sm");
                    __builder.AddAttribute(62, "style", "background-color:transparent");
                    __builder.OpenElement(64, "div");
                    __builder.AddAttribute(65, "class", "card-body");
                    __builder.AddAttribute(66, "style", "background-color:transparent");
                    __builder.OpenElement(68, "h5");
                    __builder.AddAttribute(69, "class", "card-title");
                    __builder.AddMarkupContent(71, "<i class=\"fas fa-calendar-alt\"></i> ");
                    __builder.AddContent(72, currencyItem["date"]);
                    __builder.AddContent(73, " - ");
                    __builder.AddContent(74, currencyItem["time"]);
                    __builder.CloseElement();
                    __builder.AddMarkupContent(75, "\r\n                                ");
                    __builder.OpenElement(76, "p");
                    __builder.AddAttribute(77, "class", "card-text");
                    __builder.AddMarkupContent(79, "<i class=\"fas fa-tag\"></i> ");
                    __builder.AddContent(80, currencyItem["name"]);
                    __builder.AddContent(81, ": ");
                    __builder.AddContent(82, currencyItem["price"]);
                    __builder.AddContent(83, " ");
                    __builder.AddContent(84, currencyItem["unit"]);
                    __builder.CloseElement();
                    __builder.AddMarkupContent(85, "\r\n                                ");
                    __builder.OpenElement(86, "p");
                    __builder.AddAttribute(87, "class", "card-text");
                    __builder.AddMarkupContent(89, "<i class=\"fas fa-chart-line\"></i> تغییر: ");
                    __builder.AddContent(90, currencyItem["change_percent"]);
                    __builder.AddMarkupContent(91, "%\r\n                                ");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }

                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(92, "\r\n\r\n        \r\n        ");
                __builder.OpenElement(93, "div");
                __builder.AddAttribute(94, "class", "col-md-10 mb-4");
                __builder.AddMarkupContent(96, "<h4 class=\"text-center mb-3\"><i class=\"fas fa-bitcoin\"></i> قیمت ارزهای دیجیتال</h4>\r\n            ");
                __builder.OpenElement(97, "div");
                __builder.AddAttribute(98, "class", "row");
                // The crypto cards follow the same layout, but their card-body div gets no inline
                // transparent background style, unlike the other two sections.
                foreach (JToken cryptoItem in prices["cryptocurrency"])
                {
                    __builder.OpenElement(100, "div");
                    __builder.AddAttribute(101, "class", "col-md-4 mb-3");
                    __builder.AddAttribute(102, "style", "background-color:transparent");
                    __builder.OpenElement(104, "div");
                    __builder.AddAttribute(105, "class", "card h-100 shadow-sm");
                    __builder.AddAttribute(106, "style", "background-color:transparent");
                    __builder.OpenElement(108, "div");
                    __builder.AddAttribute(109, "class", "card-body");
                    __builder.OpenElement(111, "h5");
                    __builder.AddAttribute(112, "class", "card-title");
                    __builder.AddMarkupContent(114, "<i class=\"fas fa-calendar-alt\"></i> ");
                    __builder.AddContent(115, cryptoItem["date"]);
                    __builder.AddContent(116, " - ");
                    __builder.AddContent(117, cryptoItem["time"]);
                    __builder.CloseElement();
                    __builder.AddMarkupContent(118, "\r\n                                ");
                    __builder.OpenElement(119, "p");
                    __builder.AddAttribute(120, "class", "card-text");
                    __builder.AddMarkupContent(122, "<i class=\"fas fa-tag\"></i> ");
                    __builder.AddContent(123, cryptoItem["name"]);
                    __builder.AddContent(124, ": ");
                    __builder.AddContent(125, cryptoItem["price"]);
                    __builder.AddContent(126, " ");
                    __builder.AddContent(127, cryptoItem["unit"]);
                    __builder.CloseElement();
                    __builder.AddMarkupContent(128, "\r\n                                ");
                    __builder.OpenElement(129, "p");
                    __builder.AddAttribute(130, "class", "card-text");
                    __builder.AddMarkupContent(132, "<i class=\"fas fa-chart-line\"></i> تغییر: ");
                    __builder.AddContent(133, cryptoItem["change_percent"]);
                    __builder.AddMarkupContent(134, "%\r\n                                ");
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                }

                // Closes the crypto row, then the crypto column, and finally the outer row opened
                // at the top of the else branch, which balances the element tree.
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // Any exception here, whether from the request or from JObject.Parse on malformed
            // text, is only written to the console. In that case prices stays null and the render
            // keeps taking the null branch.
            try
            {
                // The body is read as a raw string and parsed into a JObject, not deserialized
                // into a type, so the field names used in the render method are the only contract
                // with the feed.
                string json = await Http.GetStringAsync("https://brsapi.ir/FreeTsetmcBourseApi/Api_Free_Gold_Currency_v2.json");
                prices = JObject.Parse(json);
            }
            catch (Exception ex)
            {
                Console.WriteLine("خطا در دریافت داده‌ها: " + ex.Message);
            }
        }

    }
}
