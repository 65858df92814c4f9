/*
 * A Blazor page at /chatbotai that keeps a running chat transcript and asks a remote chatbot for
 * each answer. The text box is bound to userInput on every keystroke, and the button runs
 * SendMessage. SendMessage appends the user's message, clears the box, fetches the reply as plain
 * text, appends it as a bot message and then asks JavaScript to scroll the chat box.
 * BuildRenderTree redraws the whole transcript on each render and picks the styling from each
 * message's IsUser flag.
 */
using SynoTia.Components.Layout;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace SynoTia.Components.ChatBot
{
    [Route("/chatbotai")]
    public class ChatBotAI : AppComponnetBase
    {
        /// <summary>
        /// Display order is insertion order, so user and bot entries interleave in the order they
        /// were added.
        /// </summary>
        private List<ChatMessage> messages = new List<ChatMessage>();
        private string userInput = string.Empty;
        /// <summary>
        /// The request path starts with "/", so it resolves from the host root of this base
        /// address.
        /// </summary>
        private HttpClient Http = new HttpClient
        {
            BaseAddress = new Uri("https://chatbot.shop.example/")
        };

        private async Task SendMessage()
        {
            // Only null or empty input is skipped; whitespace-only text is still sent.
            if (string.IsNullOrEmpty(userInput)) return;

            // اضافه کردن پیام کاربر
            messages.Add(new ChatMessage { Text = userInput, IsUser = true });

            // The text is copied before the field is cleared, so the request carries what was
            // typed while the box empties at once.
            var userMessage = userInput;
            userInput = string.Empty;

            // If the request fails, no bot message is added, but the user's message stays in the
            // list.
            try
            {
                // ارسال درخواست به چت‌بات
              
                    // استفاده از API موجود شما
                    var response = await Http.GetStringAsync(
                        $"/api/chat/response?question={Uri.EscapeDataString(userMessage)}");

                    if (response != null)
                    {
                        messages.Add(new ChatMessage
                        {
                            Text = response,
                            IsUser = false
                        });

                        // The bot reply is added before the scroll call, so the transcript already
                        // holds the new entry when the scroll is requested.
                        await ScrollToBottom();
                    }
                   
             
            }
            catch (Exception ex)
            {
           
            }
        }

        private async Task ScrollToBottom()
        {
           // Calls a global JavaScript function named scrollToBottom and passes the element id
           // "chat-box", which matches the id set in BuildRenderTree.
           await JSRuntime.InvokeVoidAsync("scrollToBottom", "chat-box");
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The CSS isolation attribute is added to every element so that the component's scoped
            // styles match.
            const string scope = "b-6ezd4ez8h5";

            builder.AddMarkupContent(0, "<h3 class=\"text-center mb-4\" b-6ezd4ez8h5>چت با ربات</h3>\r\n\r\n");

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "chat-container");
            builder.AddAttribute(3, scope);

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "chat-box");
            builder.AddAttribute(6, "id", "chat-box");
            builder.AddAttribute(7, scope);

            // Each branch uses its own fixed sequence numbers, 8–13 for user messages and 14–20
            // for bot messages, so the renderer can match elements between renders.
            foreach (var message in messages)
            {
                if (message.IsUser)
                {
                    builder.OpenElement(8, "div");
                    builder.AddAttribute(9, "class", "message user-message");
                    builder.AddAttribute(10, scope);
                    builder.OpenElement(11, "p");
                    builder.AddAttribute(12, scope);
                    builder.AddContent(13, message.Text);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenElement(14, "div");
                    builder.AddAttribute(15, "class", "message bot-message");
                    builder.AddAttribute(16, scope);
                    builder.OpenElement(17, "p");
                    builder.AddAttribute(18, "class", "typing-animation");
                    builder.AddAttribute(19, scope);
                    builder.AddContent(20, message.Text);
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }

            builder.CloseElement();
            builder.AddMarkupContent(21, "\r\n\r\n    ");

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "input-group mt-3");
            builder.AddAttribute(24, scope);

            builder.OpenElement(25, "input");
            builder.AddAttribute(26, "class", "form-control");
            builder.AddAttribute(27, "placeholder", "سوال خود را وارد کنید...");
            builder.AddAttribute(28, "value", BindConverter.FormatValue(userInput));
            // The binder writes each input event's value into userInput, and the value attribute
            // above pushes it back on the next render.
            builder.AddAttribute(29, "oninput", EventCallback.Factory.CreateBinder(this, value => userInput = value, userInput));
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(30, scope);
            builder.CloseElement();

            builder.AddMarkupContent(31, "\r\n        ");

            builder.OpenElement(32, "button");
            // An EventCallback with this component as its receiver re-renders the component after
            // SendMessage finishes, which shows the new messages and the cleared box.
            builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SendMessage));
            builder.AddAttribute(34, "class", "btn btn-primary");
            builder.AddAttribute(35, scope);
            builder.AddMarkupContent(36, "ارسال");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }
    }

    public class ChatMessage
    {
        public string Text { get; set; }
        public bool IsUser { get; set; }
    }

    public class ChatData
    {
        public string Question { get; set; }
        public string Answer { get; set; }
    }
}
