/*
 * Renders a calculator page as fixed markup plus an inline browser script, so the C# side emits
 * static content only, and all input, evaluation and theme switching happen in the browser. The
 * markup gives each button an id that the script reads either as a command (clear, backspace,
 * equal) or as the literal text to append, so ids and script branches must stay in step. The
 * expression lives only in the element with id "display"; no C# field holds it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Authorization;
using SynoTia.Services;

using SynoTia.Components.Layout;

namespace SynoTia.Components.Pages.Boxs
{
    /// <summary>
    /// The Route attribute serves this component at "/CalCulatorUI". FooterHasNoHeader is chosen as
    /// its layout, and the page draws its own sticky header in the markup below.
    /// </summary>
    [Layout(typeof(FooterHasNoHeader)), Route("/CalCulatorUI")]
    public class CalCulatorUI : AppComponnetBase
    {
        /// <summary>
        /// Each block is added as raw markup with fixed sequence numbers 0 to 3, so Blazor treats
        /// each block as one opaque unit and does not track the DOM inside it. The b-jv2qq2fykb
        /// attribute on every element is the scope marker that isolated CSS selectors match, so
        /// elements without it get none of those scoped styles.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // The header's arrow link goes to "/", so it leaves the calculator for the site root
            // rather than the "/CalCulator" page linked further down.
            __builder.AddMarkupContent(0, "<header class=\"default heade-sticky\" b-jv2qq2fykb><div class=\"un-title-page go-back\" b-jv2qq2fykb><a href=\"/\" class=\"icon visited\" b-jv2qq2fykb><i class=\"ri-arrow-drop-right-line\" b-jv2qq2fykb></i></a>\r\n        <h1 b-jv2qq2fykb>\u200Cماشین حساب پیشرفته</h1></div></header>\r\n");
            // Digit ids and the operator ids "/", "*", "-", "+", "(" and ")" are appended
            // verbatim, so the display always holds a JavaScript expression. For example, pressing
            // 7, ×, 8 and then = builds "7*8" and shows 56. The ÷ and × glyphs are labels only.
            // There is no decimal-point button, so a decimal can only appear in a result. The
            // calculator starts with class "dark" and the toggler with "active", which matches
            // isDark starting as true in the script.
            __builder.AddMarkupContent(1, "<div class=\"container\" b-jv2qq2fykb><div class=\"calculator dark\" b-jv2qq2fykb><div class=\"theme-toggler active\" b-jv2qq2fykb><i class=\"fa fa-moon toggler-icon\" b-jv2qq2fykb></i></div>\r\n        <div class=\"display-screen\" b-jv2qq2fykb><div id=\"display\" b-jv2qq2fykb></div></div>\r\n        <div class=\"buttons\" b-jv2qq2fykb><table b-jv2qq2fykb><tr b-jv2qq2fykb><td b-jv2qq2fykb><button class=\"btn-operator\" id=\"clear\" b-jv2qq2fykb>C</button></td>\r\n                    <td b-jv2qq2fykb><button class=\"btn-operator\" id=\"/\" b-jv2qq2fykb>&divide;</button></td>\r\n                    <td b-jv2qq2fykb><button class=\"btn-operator\" id=\"*\" b-jv2qq2fykb>&times;</button></td>\r\n                    <td b-jv2qq2fykb><button class=\"btn-operator\" id=\"backspace\" b-jv2qq2fykb>&#9003;</button></td></tr>\r\n                <tr b-jv2qq2fykb><td b-jv2qq2fykb><button class=\"btn-number\" id=\"7\" b-jv2qq2fykb>7</button></td>\r\n                    <td b-jv2qq2fykb><button class=\"btn-number\" id=\"8\" b-jv2qq2fykb>8</button></td>\r\n                    <td b-jv2qq2fykb><button class=\"btn-number\" id=\"9\" b-jv2qq2fykb>9</button></td>\r\n                    <td b-jv2qq2fykb><button class=\"btn-operator\" id=\"-\" b-jv2qq2fykb>-</button></td></tr>\r\n                <tr b-jv2qq2fykb><td b-jv2qq2fykb><button class=\"btn-number\" id=\"4\" b-jv2qq2fykb>4</button></td>\r\n                    <td b-jv2qq2fykb><button class=\"btn-number\" id=\"5\" b-jv2qq2fykb>5</button></td>\r\n                    <td b-jv2qq2fykb><button class=\"btn-number\" id=\"6\" b-jv2qq2fykb>6</button></td>\r\n                    <td b-jv2qq2fykb><button class=\"btn-operator\" id=\"+\" b-jv2qq2fykb>+</button></td></tr>\r\n                <tr b-jv2qq2fykb><td b-jv2qq2fykb><button class=\"btn-number\" id=\"1\" b-jv2qq2fykb>1</button></td>\r\n                    <td b-jv2qq2fykb><button class=\"btn-number\" id=\"2\" b-jv2qq2fykb>2</button></td>\r\n                    <td b-jv2qq2fykb><button class=\"btn-number\" id=\"3\" b-jv2qq2fykb>3</button></td>\r\n                    <td rowspan=\"2\" b-jv2qq2fykb><button class=\"btn-operator\" id=\"equal\" b-jv2qq2fykb>=</button></td></tr>\r\n                <tr b-jv2qq2fykb><td b-jv2qq2fykb><button class=\"btn-operator\" id=\"(\" b-jv2qq2fykb>(</button></td>\r\n                    <td b-jv2qq2fykb><button class=\"btn-number\" id=\"0\" b-jv2qq2fykb>0</button></td>\r\n                    <td b-jv2qq2fykb><button class=\"btn-operator\" id=\")\" b-jv2qq2fykb>)</button></td></tr></table></div></div></div>\r\n");
            // This secondary link returns to "/CalCulator", a different route from the header's
            // link to "/".
            __builder.AddMarkupContent(2, "<a href=\"/CalCulator\" class=\"btn btn-outline-primary btns\" b-jv2qq2fykb>بازگشت</a>\r\n\r\n\r\n                ");
            // querySelectorAll("button") runs against the whole document, so it picks up every
            // button present when the script runs, not only those in this table. Any other button
            // then gets an onclick that appends its own id to the display. Pressing "=" on an
            // empty display shows "Empty!" and clears it after 2000 ms. Pressing "=" on a
            // non-empty display passes the text to eval, and a malformed expression such as "("
            // shows "Error". The theme handler toggles the classes first and then flips isDark.
            // The icon follows the theme: fa-moon while dark, fa-sun while light, so the first
            // click switches it to fa-sun.
            __builder.AddMarkupContent(3, "<script b-jv2qq2fykb>\r\n                    {\r\n        const display = document.querySelector(\"#display\");\r\n        const buttons = document.querySelectorAll(\"button\");\r\n\r\n        buttons.forEach((item) => {\r\n            item.onclick = () => {\r\n                if (item.id == \"clear\") {\r\n                    display.innerText = \"\";\r\n                } else if (item.id == \"backspace\") {\r\n                    let string = display.innerText.toString();\r\n                    display.innerText = string.substr(0, string.length - 1);\r\n                } else if (display.innerText != \"\" && item.id == \"equal\") {\r\n                    try {\r\n                        display.innerText = eval(display.innerText);\r\n                    } catch {\r\n                        display.innerText = \"Error\";\r\n                    }\r\n                } else if (display.innerText == \"\" && item.id == \"equal\") {\r\n                    display.innerText = \"Empty!\";\r\n                    setTimeout(() => (display.innerText = \"\"), 2000);\r\n                } else {\r\n                    display.innerText += item.id;\r\n                }\r\n            };\r\n        });\r\n\r\n        // dark/light theme toggle\r\n        const themeToggleBtn = document.querySelector(\".theme-toggler\");\r\n        const calculator = document.querySelector(\".calculator\");\r\n        const toggleIcon = document.querySelector(\".toggler-icon\");\r\n        let isDark = true;\r\n        themeToggleBtn.onclick = () => {\r\n            calculator.classList.toggle(\"dark\");\r\n            themeToggleBtn.classList.toggle(\"active\");\r\n            isDark = !isDark;\r\n            if (isDark == true) {\r\n                toggleIcon.classList.replace(\"fa-sun\", \"fa-moon\");\r\n            } else {\r\n                toggleIcon.classList.replace(\"fa-moon\", \"fa-sun\");\r\n            }\r\n        };\r\n\r\n                    }\r\n                </script>");
        }

        /// <summary>
        /// Awaiting the base method lets AppComponnetBase run its own initialization. This page
        /// adds no state or data loading of its own, since everything it shows is fixed markup.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }
    }
}
#pragma warning restore 1591
