/*
 * Runs a live HTML, CSS and JavaScript editor page by holding the three sources as strings and
 * handing them to the browser through JavaScript interop. After the first render, the current
 * strings are sent once to the script-side `liveEditor` object. The refresh and clear actions call
 * that object again without arguments.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace SynoTia.Components.Pages.Tools
{
    [Layout(typeof(Layout.FooterHasNoHeader))]
    public partial class HtmlRuner : Layout.AppComponnetBase
    {
        [Inject] private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// The default markup gives the button the id `clickBtn`, which the default script looks
        /// up, so changing one id without the other leaves the click handler unattached.
        /// </summary>
        private string HtmlContent { get; set; } = "<div class='hero'>\r\n    <h1>✨ ویرایشگر زنده</h1>\r\n    <p>کدهای HTML، CSS و JavaScript خود را به صورت زنده ببینید</p>\r\n    <button id='clickBtn' class='btn'>کلیک کنید!</button>\r\n</div>";

        private string CssContent { get; set; } =
            ".hero {\r\n    display: flex;\r\n    flex-direction: column;\r\n    align-items: center;\r\n    justify-content: center;\r\n    min-height: 100%;\r\n    font-family: 'Segoe UI', Tahoma, Geneva, Verdana, sans-serif;\r\n    background: linear-gradient(135deg, #667eea 0%, #764ba2 100%);\r\n    color: white;\r\n    text-align: center;\r\n    padding: 40px 20px;\r\n}\r\n\r\nh1 {\r\n    font-size: 2.5em;\r\n    margin-bottom: 16px;\r\n    animation: slideDown 0.5s ease-out;\r\n}\r\n\r\np {\r\n    font-size: 1.1em;\r\n    margin-bottom: 24px;\r\n    opacity: 0.9;\r\n}\r\n\r\n.btn {\r\n    background: white;\r\n    color: #667eea;\r\n    border: none;\r\n    padding: 12px 32px;\r\n    border-radius: 50px;\r\n    font-size: 16px;\r\n    font-weight: bold;\r\n    cursor: pointer;\r\n    transition: all 0.3s ease;\r\n}\r\n\r\n.btn:hover {\r\n    transform: translateY(-2px);\r\n    box-shadow: 0 10px 25px rgba(0,0,0,0.2);\r\n}\r\n\r\n@keyframes slideDown {\r\n    from {\r\n        opacity: 0;\r\n        transform: translateY(-30px);\r\n    }\r\n    to {\r\n        opacity: 1;\r\n        transform: translateY(0);\r\n    }\r\n}";

        /// <summary>
        /// The optional-chaining call skips wiring the handler when no `clickBtn` element exists,
        /// instead of throwing.
        /// </summary>
        private string JsContent { get; set; } = "document.getElementById('clickBtn')?.addEventListener('click', () => {\r\n    alert('🎉 به ویرایشگر زنده همه ابزار خوش آمدید!');\r\n    document.querySelector('h1').style.transform = 'scale(1.05)';\r\n    setTimeout(() => {\r\n        document.querySelector('h1').style.transform = 'scale(1)';\r\n    }, 300);\r\n});";

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Interop needs the rendered page, and gating on `firstRender` pushes the content once
            // rather than after every re-render.
            if (firstRender)
            {
                await UpdateOutput();
            }
        }

        private async Task UpdateOutput()
        {
            // The arguments go in HTML, CSS, JS order, which the script function's parameters must
            // match.
            await JSRuntime.InvokeVoidAsync("liveEditor.updateOutput", HtmlContent, CssContent, JsContent);
        }

        /// <summary>
        /// Sends no content, so it works only on whatever the script side already holds.
        /// </summary>
        private async Task RefreshOutput()
        {
            await JSRuntime.InvokeVoidAsync("liveEditor.refreshOutput");
        }

        private async Task ClearOutput()
        {
            await JSRuntime.InvokeVoidAsync("liveEditor.clearOutput");
        }
    }
}
