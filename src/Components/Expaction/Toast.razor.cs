/*
 * Shows a fixed-position toast with a message and a three-second countdown, then hides it. Show
 * sets the message, makes the toast visible, resets timeLeft and re-renders. It then starts a
 * background loop that lowers timeLeft once a second and a separate three-second delay that hides
 * the toast; both re-render through InvokeAsync. The timers change displayStyle, isVisible and
 * timeLeft, and BuildRenderTree reads them together with Message.
 */
using SynoTia.Components.Layout;
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;

namespace SynoTia.Components.Expaction
{
    [Route("/Toast")]
    public class Toast : AppComponnetBase
    {
        private string displayStyle = "none";
        private bool isVisible = false;
        private int timeLeft = 3;
        /// <summary>
        /// Counts the calls to Show; the timers of an earlier call stop once a later one starts.
        /// </summary>
        private int showCount;

        [Parameter]
        public string Message { get; set; }

        [Parameter]
        public string ImageUrl { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.AddMarkupContent(0, "<link href=\"/css/styles.css\" rel=\"stylesheet\">\r\n");
            __builder.OpenElement(1, "div");
            __builder.AddAttribute(2, "class", "toast-container position-fixed bottom-0 end-0 p-3");
            // displayStyle is concatenated straight into the inline style, so whatever string it
            // holds becomes the CSS display value.
            __builder.AddAttribute(3, "style", "z-index:10000;text-align:right;display:" + displayStyle);
            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "id", "liveToast");
            __builder.AddAttribute(7, "class", "toast " + (isVisible ? "show" : ""));
            __builder.AddAttribute(8, "role", "alert");
            __builder.AddAttribute(9, "aria-live", "assertive");
            __builder.AddAttribute(10, "aria-atomic", "true");
            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "toast-header");
            __builder.AddMarkupContent(15, "<img src=\"/icon.png\" style=\"width:35px\" class=\"rounded me-2\" alt=\"لوگو\">\r\n            ");
            __builder.AddMarkupContent(16, "<strong class=\"me-auto\">پیام سیستم</strong>\r\n            ");
            __builder.OpenElement(17, "small");
            __builder.AddContent(19, timeLeft);
            __builder.AddMarkupContent(20, " ثانیه تا بسته شدن");
            __builder.CloseElement();
            // The close button has no C# handler, so clicking it leaves isVisible, displayStyle
            // and the timers unchanged.
            __builder.AddMarkupContent(21, "\r\n            <button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"toast\" aria-label=\"بستن\"></button>");
            __builder.CloseElement();
            __builder.AddMarkupContent(22, "\r\n        ");
            __builder.OpenElement(23, "div");
            __builder.AddAttribute(24, "class", "toast-body");
            // Message is added as text content, so Blazor escapes it instead of interpreting it as
            // markup.
            __builder.AddContent(26, Message);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }

        public void Show(string message, string imageUrl = null)
        {
            Message = message;
            ImageUrl = imageUrl;
            isVisible = true;
            displayStyle = "black";
            timeLeft = 3;

            StateHasChanged(); // برای رندر شدن فوری
            var shown = ++showCount;

            // Countdown loop runs off the UI context, so each re-render is marshalled back with
            // InvokeAsync. Calling Show again while a loop is running ends the earlier loop, so
            // only the latest call counts down.
            _ = Task.Run(async () =>
            {
                // Example: Show is called at 0 s and again at 1.5 s. The second call resets
                // timeLeft to 3 and makes showCount 2. The first loop wakes at 2 s, sees shown 1
                // differ from 2 and exits before decrementing. Its hide at 3 s also exits, so the
                // toast stays until 4.5 s.
                while (timeLeft > 0)
                {
                    await Task.Delay(1000);
                    if (shown != showCount) return;
                    timeLeft--;
                    InvokeAsync(StateHasChanged);
                }
            });

            // This delay runs independently of the countdown loop and hides the toast after three
            // seconds, whatever value the counter holds.
            Task.Delay(3000).ContinueWith(_ =>
            {
                if (shown != showCount) return;
                displayStyle = "none";
                isVisible = false;


                InvokeAsync(StateHasChanged);
            });



        }
    }




}
