/*
 * Renders a two-step sign-in page and drives it. The first step posts a cleaned 11-digit number to
 * the SendCode endpoint; on success, the second step collects a four-digit code and posts it to
 * VerifayCode. Both steps are always rendered, and StyleSend and StylePassword switch which one is
 * visible, with Back switching them back. The shared registerUserSendViewModel carries the number
 * from step one into step two, where DoSignIn adds the code, reads a JWT from the reply, stores it
 * and refreshes the authentication state before a full reload of the home page.
 */
using Blazored.LocalStorage;
using SynoTia.Components.Expaction;
using SynoTia.Components.Layout;
using SynoTia.Models.ViewModels;
using SynoTia.Services.Authentication;
using SynoTia.Services.DTOs;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.IdentityModel.Tokens;
using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Text.Json;

namespace SynoTia.Components.Identity
{
    /// <summary>
    /// Routes /Login to this component and wraps it in LayoutEmpty.
    /// </summary>
    [Layout(typeof(LayoutEmpty))]
    [Route("/Login")]
    public class Login : AppComponnetBase
    {
        /// <summary>
        /// Holds the four verification digits, one per input in the second step; each stays null
        /// until its input reports a change, and DoSignIn joins them in order.
        /// </summary>
        class Code
        {
            public int? Number1 { get; set; }
            public int? Number2 { get; set; }
            public int? Number3 { get; set; }
            public int? Number4 { get; set; }
        }
        /// <summary>
        /// Set while the SendCode request is in flight; step one shows a sending notice in place of
        /// its status messages while it is true.
        /// </summary>
        bool IsLoading = false;

        /// <summary>
        /// Validates and normalizes the number, then posts the whole view model; only a success
        /// status switches to step two. Because it runs as an awaited click callback, Blazor
        /// renders once at the first await, showing the loading notice, and again when the task
        /// ends.
        /// </summary>
        public async Task SendCode()
        {
            // Messages from an earlier attempt are cleared first, so a stale error or success text
            // does not show beside the new result.
            ErrorMessage = string.Empty;
            SuccessMessage = string.Empty;

            // ۱. اعتبارسنجی اولیه
            if (string.IsNullOrEmpty(registerUserSendViewModel.Phone))
            {
                ErrorMessage = "لطفا شماره موبایل را وارد کنید";
                return;
            }

            // ۲. بررسی سخت‌گیرانه شماره موبایل (الگوریتم RegEx)
            var cleanPhone = System.Text.RegularExpressions.Regex.Replace(registerUserSendViewModel.Phone, @"[^\d]", "");

            // Every non-digit is stripped first, then the result must be exactly 11 digits
            // starting with 09. Example: "0912-345 6789" becomes "09123456789" and passes, while
            // "9123456789" has ten digits and no leading 0, so it fails.
            if (!System.Text.RegularExpressions.Regex.IsMatch(cleanPhone, @"^09\d{9}$"))
            {
                ErrorMessage = "شماره موبایل نامعتبر است (الزاماً ۱۱ رقم و با ۰۹ شروع شود)";
                return;
            }

            // آپدیت مقدار تمیز شده در مدل
            registerUserSendViewModel.Phone = cleanPhone;
            // The cleaned value is written back before posting, so the request and the number
            // shown in step two both use the digits-only form; the role is set to "user" on every
            // call.
            registerUserSendViewModel.UserRole = "user";

            try
            {
                IsLoading = true; // نمایش لودینگ

                var responseResult = await HttpClient.PostAsJsonAsync("SendCode", registerUserSendViewModel);

                // On a non-success status the response body text is appended to the error message;
                // an exception such as a network failure is caught below and its message shown
                // instead.
                if (responseResult.IsSuccessStatusCode)
                {
                    StyleSend = "display:none";
                    StylePassword = "display:block";
                    SuccessMessage = "کد با موفقیت ارسال شد!";
                    toast.Show(SuccessMessage);
                }
                else
                {
                    // نمایش دلیل خطای سرور
                    ErrorMessage = "خطا در ارسال کد: " + await responseResult.Content.ReadAsStringAsync();
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = "خطای سیستمی رخ داد: " + ex.Message;
            }
            finally
            {
                // Runs on every path (success, error status or exception), so the loading notice
                // is cleared once the request ends.
                IsLoading = false;
            }
        }
        /// <summary>
        /// Inline style values for step one (number entry and its footer) and step two (code entry
        /// and its footer). They start as block and none, and SendCode and Back only swap them, so
        /// exactly one step is visible at a time.
        /// </summary>
        string StyleSend = "display:block";
        string StylePassword = "display:none";
        /// <summary>
        /// Shared across both steps: SendCode fills Phone and UserRole, and DoSignIn adds Code and
        /// serializes the same object.
        /// </summary>
        private RegisterUserSendViewModel registerUserSendViewModel = new RegisterUserSendViewModel();

        private Code code = new Code();

        // این متغیرها در کل کلاس مشخص می‌شوند
        private string ErrorMessage = string.Empty;
        private string SuccessMessage = string.Empty;
        /// <summary>
        /// Returns from step two to step one so the number can be edited; when step one is already
        /// visible it changes nothing and only re-renders.
        /// </summary>
        private async void Back()
        {
            if (StylePassword == "display:block")
            {
                StylePassword = "display:none";
                StyleSend = "display:block";
            }
            await InvokeAsync(StateHasChanged);
        }
       
        /// <summary>
        /// Joins the four digits, posts the view model to VerifayCode and reads a TokenModel from
        /// the reply. A null Token is reported as a wrong code; otherwise the UserID claim is read
        /// from the JWT, the token is saved and the authentication state refreshed, and the page
        /// reloads at "/". Any exception on the way, from a failed read to a non-numeric UserID,
        /// ends in the same wrong-code message.
        /// </summary>
        private async Task DoSignIn()
        {
            try
            {
                // Null digits interpolate as empty text, so a missing digit shortens the string:
                // digits 1, 2, null, 4 give "124", length 3, which the check below rejects. A
                // digit written with more than one character, such as 12 or -1, lengthens it and
                // is rejected too.
                registerUserSendViewModel.Code = $"{code.Number1}{code.Number2}{code.Number3}{code.Number4}";

                if (string.IsNullOrEmpty(registerUserSendViewModel.Code) || registerUserSendViewModel.Code.Length != 4)
                {
                    ErrorMessage = "لطفا کد تایید را وارد کنید";
                    toast.Show(ErrorMessage);
                    await InvokeAsync(StateHasChanged);
                    return; // جلوگیری از ادامه اجرا
                }

                if (!string.IsNullOrEmpty(registerUserSendViewModel.Code))
                {
                    // Serialized with Newtonsoft.Json into a UTF-8 JSON body, so the values set in
                    // both steps travel together in one request.
                    var json = Newtonsoft.Json.JsonConvert.SerializeObject(registerUserSendViewModel);
                    var data = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
                    var url = "VerifayCode";
                    HttpResponseMessage result = await HttpClient.PostAsync(url, data);
                    var token = result.Content.ReadFromJsonAsync<TokenModel>().Result;

                    if (token.Token == null)
                    {
                        ErrorMessage = "کد تایید صحیح نمی باشد";
                        toast.Show(ErrorMessage);
                        return;
                    }

                    var jwt = token.Token;
                    var handler = new JwtSecurityTokenHandler();
                    // ReadToken parses the string into a token object; if the result is not a
                    // JwtSecurityToken, the method returns without a message or navigation.
                    if (handler.ReadToken(jwt) is not JwtSecurityToken jwtSecurityToken) return;
                    // If no UserID claim is present, FirstOrDefault yields null and reading Value
                    // throws, which the catch below reports as a wrong code.
                    var userId = jwtSecurityToken.Claims.FirstOrDefault(claim => claim.Type == "UserID").Value;

                    var basicDetail = new UserBasicDetail
                    {
                        UserID = Convert.ToInt32(userId),

                        Email = registerUserSendViewModel.Phone
                    };

                    // Written under the key "Token" and into UserSeessionDTo before the
                    // authentication state is refreshed and the page is left.
                    await StorageService.SetItemAsync("Token", jwt ?? "");
                    UserSeessionDTo.Token = jwt;
                    // authStateProvider must be a CustomAuthenticationStateProvider; any other
                    // type throws InvalidCastException here, which lands in the catch.
                    await ((CustomAuthenticationStateProvider)authStateProvider).UpdateAuthenticationState();
                 

                    // forceLoad true makes a full browser reload of "/" rather than a client-side
                    // route change, so the app starts again after the token has been stored.
                    NavigationManager.NavigateTo("/",true);
                }
            }
            catch
            {
                ErrorMessage = "کد تایید صحیح نمی باشد!";
                toast.Show(ErrorMessage);
            }

            // Reached after a caught exception; the success path navigates away first, and the
            // early returns skip it.
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Builds both steps on every render and hides one through StyleSend or StylePassword, so
        /// the code inputs and #countdown exist in the DOM even while step one is shown. Sequence
        /// numbers are fixed per call site so the diff can match elements between renders, and a
        /// new element needs its own unused number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Toast>(0);
            // toast is only assigned after the first render. SendCode and DoSignIn call it from
            // click handlers, which can only fire once that render has happened.
            builder.AddComponentReferenceCapture(1, component => toast = (Toast)component);
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\r\n<header class=\"default heade-sticky\"><div class=\"un-title-page go-back\"><a href=\"/\" class=\"icon visited\"><i class=\"ri-arrow-drop-right-line\"></i></a>\r\n<h1></h1></div>\r\n<div class=\"un-block-right\"><a href=\"/\" class=\"btn nav-link text-primary size-14 weight-500 pe-0 visited\">برگشت به صحفه ای اصلی</a></div></header>\r\n");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "id", "wrapper");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "id", "content");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "style", "margin-top:60px");

            // مرحله وارد کردن شماره موبایل
            builder.OpenElement(9, "section");
            builder.AddAttribute(10, "class", "account-section padding-20");
            builder.AddAttribute(11, "style", StyleSend);
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "display-title");
            // Only one status line shows, by priority: loading, then error, then success. During
            // SendCode's request the loading text hides any earlier message.
            if (IsLoading)
            {
                builder.AddMarkupContent(14, "<p>در حال ارسال کد...</p>");
            }
            else if (!string.IsNullOrEmpty(ErrorMessage))
            {
                builder.OpenElement(15, "p");
                builder.AddAttribute(16, "style", "color: red;");
                builder.AddContent(17, ErrorMessage);
                builder.CloseElement();
            }
            else if (!string.IsNullOrEmpty(SuccessMessage))
            {
                builder.OpenElement(18, "p");
                builder.AddAttribute(19, "style", "color: green;");
                builder.AddContent(20, SuccessMessage);
                builder.CloseElement();
            }
            builder.AddMarkupContent(21, "<span class=\"name_step\">مرحله 1 از 2</span>\r\n<h1>ورود</h1>\r\n<p>شماره موبایل خود را وارد کنید تا ادامه دهید</p>");
            builder.CloseElement();
            builder.AddMarkupContent(22, "\r\n<div class=\"dividar_or\"><span>یا</span></div>\r\n");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "content__form margin-t-24");
            builder.OpenElement(25, "form");
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "form-group icon-left");
            builder.AddMarkupContent(28, "<label>شماره موبایل</label>\r\n");
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "input_group");
            builder.OpenElement(31, "input");
            builder.AddAttribute(32, "type", "number");
            builder.AddAttribute(33, "class", "form-control");
            builder.AddAttribute(34, "placeholder", "مثال: 09060000022");
            builder.AddAttribute(35, "required", "");
            builder.AddAttribute(36, "maxlength", "11");
            builder.AddAttribute(37, "pattern", "[0-9]*");
            builder.AddAttribute(38, "oninput", "this.value = this.value.replace(/[^0-9]/g, '')");
            // The value is formatted with the invariant culture, and the binder writes back on
            // onchange, so Phone updates when the browser fires change, not on each keystroke. The
            // inline oninput script strips non-digits in the browser before that.
            builder.AddAttribute(39, "value", BindConverter.FormatValue(registerUserSendViewModel.Phone, CultureInfo.InvariantCulture));
            builder.AddAttribute(40, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => registerUserSendViewModel.Phone = value, registerUserSendViewModel.Phone, CultureInfo.InvariantCulture));
            // Tells the renderer that this onchange updates value, so the element's value is kept
            // in step with Phone after the handler runs.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(41, "\r\n<div class=\"icon\"><i class=\"ri-smartphone-line\"></i></div>");
            builder.CloseElement(); // input_group
            builder.CloseElement(); // form-group
            builder.CloseElement(); // form
            builder.CloseElement(); // content__form
            builder.CloseElement(); // section

            builder.AddMarkupContent(42, "\r\n\r\n");

            // مرحله وارد کردن کد تایید
            builder.OpenElement(43, "section");
            builder.AddAttribute(44, "class", "account-section padding-20 margin-t-40");
            builder.AddAttribute(45, "style", StylePassword);
            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "class", "display-title");
            builder.AddMarkupContent(48, "<h1>حساب خود را فعال کنید!</h1>\r\n");
            builder.OpenElement(49, "p");
            builder.AddMarkupContent(50, "لطفاً کد موقتی به شماره موبایل شما ارسال شده است را وارد کنید ");
            builder.OpenElement(51, "span");
            builder.AddAttribute(52, "class", "text-dark weight-500");
            // Shows the number after SendCode cleaned and wrote it back, so the user sees the
            // digits-only form.
            builder.AddContent(53, registerUserSendViewModel.Phone);
            builder.CloseElement();
            builder.CloseElement();
            if (IsLoading)
            {
                builder.OpenElement(54, "div");
                builder.AddAttribute(55, "class", "text text-danger");
                builder.AddContent(56, ErrorMessage);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(57, "\r\n\r\n");
            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "class", "content__form margin-t-40");
            builder.OpenElement(60, "form");
            builder.AddAttribute(61, "class", "form-verification-code");
            builder.AddAttribute(62, "style", "direction:ltr");
            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "form-group");
            builder.OpenElement(65, "div");
            builder.AddAttribute(66, "class", "input_group");
            // Each input gets its own region because AddCodeInput reuses sequence numbers 0 to 7;
            // a region gives those numbers a separate scope, so the four inputs do not collide in
            // the diff.
            builder.OpenRegion(67);
            // The setter lambda writes into the matching property of the shared code instance,
            // which is what DoSignIn reads.
            AddCodeInput(builder, code.Number1, value => code.Number1 = value);
            builder.CloseRegion();
            builder.AddMarkupContent(68, "\r\n");
            builder.OpenRegion(69);
            AddCodeInput(builder, code.Number2, value => code.Number2 = value);
            builder.CloseRegion();
            builder.AddMarkupContent(70, "\r\n");
            builder.OpenRegion(71);
            AddCodeInput(builder, code.Number3, value => code.Number3 = value);
            builder.CloseRegion();
            builder.AddMarkupContent(72, "\r\n");
            builder.OpenRegion(73);
            AddCodeInput(builder, code.Number4, value => code.Number4 = value);
            builder.CloseRegion();
            builder.CloseElement(); // input_group
            builder.CloseElement(); // form-group
            // The timer script below finds this paragraph by the id countdown and replaces its
            // content each second, showing the resend button again once the count runs out.
            builder.AddMarkupContent(74, "\r\n<div class=\"countdown_code\"><p id=\"countdown\" class=\"text_count\"><button type=\"button\" class=\"btn btn-resend\">ارسال مجدد کد</button></p></div>");
            builder.CloseElement(); // form
            builder.CloseElement(); // content__form
            builder.CloseElement(); // section

            builder.AddMarkupContent(75, "\r\n");

            // دکمه ارسال کد
            builder.OpenElement(76, "footer");
            builder.AddAttribute(77, "class", "footer-account");
            builder.AddAttribute(78, "style", StyleSend);
            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", "env-pb");
            builder.OpenElement(81, "div");
            builder.AddAttribute(82, "class", "display-actions");
            builder.OpenElement(83, "a");
            builder.AddAttribute(84, "style", "cursor:pointer");
            // Using a Task-returning method lets Blazor await SendCode and render again when it
            // finishes.
            builder.AddAttribute(85, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SendCode));
            builder.AddAttribute(86, "class", "btn btn-sm-arrow bg-primary visited bgColor");
            builder.AddAttribute(87, "accesskey", "enter");
            builder.AddMarkupContent(88, "<p>ارسال کد</p>\r\n<div class=\"ico\"><i class=\"ri-arrow-drop-left-line\"></i></div>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(89, "\r\n<div class=\"dividar\"></div>\r\n<div class=\"support\"><p>نیاز به کمک دارید؟ <a href=\"#\" class=\"visited\">با تیم پشتیبانی ما تماس بگیرید</a></p></div>");
            builder.CloseElement(); // env-pb
            builder.CloseElement(); // footer

            builder.AddMarkupContent(90, "\r\n\r\n");

            // دکمه های ویرایش شماره و ورود
            builder.OpenElement(91, "footer");
            builder.AddAttribute(92, "class", "footer-account");
            builder.AddAttribute(93, "style", StylePassword);
            builder.OpenElement(94, "div");
            builder.AddAttribute(95, "class", "env-pb");
            builder.OpenElement(96, "div");
            builder.AddAttribute(97, "class", "display-actions");
            builder.OpenElement(98, "a");
            builder.AddAttribute(99, "class", "btn btn-sm-arrow bg-primary visited bgColor");
            // Back returns void, so the callback has nothing to await; Back calls
            // InvokeAsync(StateHasChanged) itself to render the swapped styles.
            builder.AddAttribute(100, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Back));
            builder.AddAttribute(101, "style", "direction:ltr");
            builder.AddMarkupContent(102, "<p>ویرایش شماره</p>\r\n<div class=\"ico\"><i class=\"ri-arrow-drop-right-line\"></i></div>");
            builder.CloseElement();
            builder.AddMarkupContent(103, "\r\n");
            builder.OpenElement(104, "a");
            builder.AddAttribute(105, "class", "btn btn-sm-arrow bg-primary visited bgColor");
            builder.AddAttribute(106, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DoSignIn));
            builder.AddAttribute(107, "accesskey", "enter");
            builder.AddMarkupContent(108, "<p>ورود</p>\r\n<div class=\"ico\"><i class=\"ri-arrow-drop-left-line\"></i></div>");
            builder.CloseElement();
            builder.CloseElement(); // display-actions
            builder.AddMarkupContent(109, "\r\n<div class=\"dividar\"></div>\r\n<div class=\"support\"><p>\r\nنیاز به کمک دارید؟\r\n<a href=\"tel:+989000000000\" class=\"visited\">\r\nبا تیم پشتیبانی ما تماس بگیرید\r\n</a></p></div>");
            builder.CloseElement(); // env-pb
            builder.CloseElement(); // footer

            builder.CloseElement(); // margin-top
            builder.CloseElement(); // content
            builder.CloseElement(); // wrapper

            // setCookie computes the expiry as now plus exdays days in milliseconds: exdays 7 adds
            // 7 × 24 × 60 × 60 × 1000 = 604,800,000 ms, and the result is written as a GMT expires
            // attribute with path=/.
            builder.AddMarkupContent(110, """

<script>
    {
        function setCookie(cname, cvalue, exdays) {
            var d = new Date();
            d.setTime(d.getTime() + exdays * 24 * 60 * 60 * 1000);
            var expires = "expires=" + d.toGMTString();
            document.cookie = cname + "=" + cvalue + ";" + expires + ";path=/";
        }
    }
</script>

""");
            // The keyboard helpers move focus using nextElementSibling and previousElementSibling.
            // They depend on the four inputs being adjacent elements inside
            // .form-verification-code, and the text nodes between them are skipped. The body is a
            // block, so a later visit in the same tab can declare its constants again.
            builder.AddMarkupContent(111, """
<script>
{
    var timeleft = 60;
    var downloadTimer = setInterval(function () {
        if (timeleft <= 0) {
            clearInterval(downloadTimer);
            document.getElementById("countdown").innerHTML = "<button type='button' class='btn btn-resend'>ارسال مجدد کد</button>";
        } else {
            document.getElementById("countdown").innerHTML = "زمان باقی مانده " + timeleft + " ثانیه";
        }
        timeleft -= 1;
    }, 1000);

    /*==================================
      START VERIFICATIOS CODE INPUT
    ==================================*/

    const form = document.querySelector('.form-verification-code')
    const inputs = form.querySelectorAll('input')
    const KEYBOARDS = {
        backspace: 8,
        arrowLeft: 37,
        arrowRight: 39,
    }

    function handleInput(e) {
        const input = e.target
        const nextInput = input.nextElementSibling
        if (nextInput && input.value) {
            nextInput.focus()
            if (nextInput.value) {
                nextInput.select()
            }
        }
    }

    function handlePaste(e) {
        e.preventDefault()
        const paste = e.clipboardData.getData('text')
        inputs.forEach((input, i) => {
            input.value = paste[i] || ''
        })
    }

    function handleBackspace(e) {
        const input = e.target
        if (input.value) {
            input.value = ''
            return
        }

        input.previousElementSibling.focus()
    }

    function handleArrowLeft(e) {
        const previousInput = e.target.previousElementSibling
        if (!previousInput) return
        previousInput.focus()
    }

    function handleArrowRight(e) {
        const nextInput = e.target.nextElementSibling
        if (!nextInput) return
        nextInput.focus()
    }

    form.addEventListener('input', handleInput)
    inputs[0].addEventListener('paste', handlePaste)

    inputs.forEach(input => {
        input.addEventListener('focus', e => {
            setTimeout(() => {
                e.target.select()
            }, 0)
        })

        input.addEventListener('keydown', e => {
            switch (e.keyCode) {
                case KEYBOARDS.backspace:
                    handleBackspace(e)
                    break
                case KEYBOARDS.arrowLeft:
                    handleArrowLeft(e)
                    break
                case KEYBOARDS.arrowRight:
                    handleArrowRight(e)
                    break
                default:
            }
        })
    })
}
</script>
""");
        }

        /// <summary>
        /// Adds one single-character code input bound to a nullable int: value is formatted for
        /// display, and the binder parses the changed text and passes it to setter, so typing 7
        /// stores 7 and an emptied box gives null. Numbering starts at 0 because each call sits
        /// inside a region opened by the caller; a call outside a region would clash with the
        /// surrounding sequence numbers.
        /// </summary>
        private void AddCodeInput(RenderTreeBuilder builder, int? value, Action<int?> setter)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "type", "tel");
            builder.AddAttribute(2, "maxlength", "1");
            builder.AddAttribute(3, "pattern", "[0-9]");
            builder.AddAttribute(4, "class", "form-control");
            builder.AddAttribute(5, "placeholder", "-");
            builder.AddAttribute(6, "value", BindConverter.FormatValue(value));
            builder.AddAttribute(7, "onchange", EventCallback.Factory.CreateBinder(this, setter, value));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
        }

    }
}
