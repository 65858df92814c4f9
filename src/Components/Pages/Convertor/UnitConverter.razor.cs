/*
 * A Blazor page that converts a number between units in nine measurement categories, with its
 * markup built directly in BuildRenderTree. The component's fields hold all of its state: the
 * chosen category, the input number, the from and to unit codes, the display name of the to unit
 * and the last result. Each user action (a category button, the number box, either select, the
 * swap button) changes some of those fields and then calls UpdateResult, which runs ConvertUnit
 * and requests a re-render. ConvertUnit picks a converter by category, and each converter maps the
 * value into one base unit and then out to the target unit. OnInitialized selects the length
 * category first, so the unit lists are filled before the first render.
 */
namespace SynoTia.Components.Pages.Convertor
{
    using SynoTia.Components.Layout;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.JSInterop;
    using System.Collections.Generic;
    using System.Linq;
    using System.Globalization;

    /// <summary>
    /// Serves the page at /UnitConverter inside the FooterHasNoHeader layout, which wraps whatever
    /// BuildRenderTree produces.
    /// </summary>
    [Layout(typeof(FooterHasNoHeader))]
    [Route("/UnitConverter")]
    public class UnitConverter : AppComponnetBase
    {
        /// <summary>
        /// The framework fills this by property injection when it creates the component. The
        /// default! initializer only quiets the nullable-reference warning until then.
        /// </summary>
        [Inject]
        private IJSRuntime JS { get; set; } = default!;

        /// <summary>
        /// Key of the active category, which must equal one of the keys in categories. ConvertUnit
        /// chooses the converter from it, and any other value makes ConvertUnit return the input
        /// unchanged. It also decides which category button gets the active class.
        /// </summary>
        private string selectedCategory = "length";
        /// <summary>
        /// Last number that parsed from the input box. It survives category changes, so with 1
        /// entered, switching from length to temperature converts 1 °C and shows 33.8 °F.
        /// </summary>
        private double inputValue = 1;
        /// <summary>
        /// Unit codes, not display names. They are compared with UnitItem.Value in the option loops
        /// and, case-sensitively, with the string arms of the converter switches.
        /// </summary>
        private string selectedFromUnit = "m";
        private string selectedToUnit = "cm";
        /// <summary>
        /// Text shown beside the result. Nothing derives it from selectedToUnit automatically, so
        /// SelectCategory, OnToUnitChange and SwapUnits each reset it whenever they change
        /// selectedToUnit. OnFromUnitChange leaves it alone.
        /// </summary>
        private string selectedToUnitName = "سانتی‌متر (cm)";
        /// <summary>
        /// Starts at 100, which is 1 m in cm and matches the starting fields. OnInitialized
        /// recomputes it anyway through SelectCategory and UpdateResult.
        /// </summary>
        private double resultValue = 100;

        /// <summary>
        /// Options of the from and to selects. SelectCategory gives each its own ToList copy of the
        /// same category list, so a code taken from one is also found in the other; SwapUnits
        /// relies on this when it looks up the new to name. The copies share the same UnitItem
        /// objects.
        /// </summary>
        private List<UnitItem> fromUnits = new();
        private List<UnitItem> toUnits = new();

        // دکمه‌های دسته‌بندی: کلید، آیکون، عنوان
        private static readonly (string Key, string Icon, string Label)[] categories =
        {
            ("length", "ri-ruler-line", "طول"),
            ("weight", "ri-bar-chart-line", "وزن"),
            ("volume", "ri-cup-line", "حجم"),
            ("temperature", "ri-thermometer-line", "دما"),
            ("speed", "ri-speed-line", "سرعت"),
            ("area", "ri-shape-line", "مساحت"),
            ("pressure", "ri-tools-line", "فشار"),
            ("energy", "ri-flashlight-line", "انرژی"),
            ("time", "ri-time-line", "زمان")
        };

        // واحدهای طول
        private readonly List<UnitItem> lengthUnits = new()
        {
            new UnitItem { Name = "متر (m)", Value = "m" },
            new UnitItem { Name = "کیلومتر (km)", Value = "km" },
            new UnitItem { Name = "سانتی‌متر (cm)", Value = "cm" },
            new UnitItem { Name = "میلی‌متر (mm)", Value = "mm" },
            new UnitItem { Name = "میکرومتر (µm)", Value = "um" },
            new UnitItem { Name = "نانومتر (nm)", Value = "nm" },
            new UnitItem { Name = "مایل (mile)", Value = "mile" },
            new UnitItem { Name = "یارد (yd)", Value = "yd" },
            new UnitItem { Name = "فوت (ft)", Value = "ft" },
            new UnitItem { Name = "اینچ (in)", Value = "in" },
            new UnitItem { Name = "مایل دریایی (nmi)", Value = "nmi" }
        };

        // واحدهای وزن
        private readonly List<UnitItem> weightUnits = new()
        {
            new UnitItem { Name = "کیلوگرم (kg)", Value = "kg" },
            new UnitItem { Name = "گرم (g)", Value = "g" },
            new UnitItem { Name = "میلی‌گرم (mg)", Value = "mg" },
            new UnitItem { Name = "میکروگرم (µg)", Value = "ug" },
            new UnitItem { Name = "تن (t)", Value = "t" },
            new UnitItem { Name = "پوند (lb)", Value = "lb" },
             new UnitItem { Name = "اونس (oz)", Value = "oz" },
            new UnitItem { Name = "قیراط (ct)", Value = "ct" }
        };

        // واحدهای حجم
        private readonly List<UnitItem> volumeUnits = new()
        {
            new UnitItem { Name = "لیتر (L)", Value = "L" },
            new UnitItem { Name = "میلی‌لیتر (mL)", Value = "mL" },
            new UnitItem { Name = "متر مکعب (m³)", Value = "m3" },
            new UnitItem { Name = "سانتی‌متر مکعب (cm³)", Value = "cm3" },
            new UnitItem { Name = "گالن آمریکا (gal)", Value = "gal" },
            new UnitItem { Name = "گالن بریتانیا (imp gal)", Value = "impgal" },
            new UnitItem { Name = "پینت (pt)", Value = "pt" },
            new UnitItem { Name = "کوپ (cup)", Value = "cup" }
        };

        // واحدهای دما
        private readonly List<UnitItem> temperatureUnits = new()
        {
            new UnitItem { Name = "سلسیوس (°C)", Value = "C" },
            new UnitItem { Name = "فارنهایت (°F)", Value = "F" },
            new UnitItem { Name = "کلوین (K)", Value = "K" },
            new UnitItem { Name = "رومر (°Ré)", Value = "Re" },
            new UnitItem { Name = "رانکین (°R)", Value = "Ra" }
        };

        // واحدهای سرعت
        private readonly List<UnitItem> speedUnits = new()
        {
            new UnitItem { Name = "متر بر ثانیه (m/s)", Value = "ms" },
            new UnitItem { Name = "کیلومتر بر ساعت (km/h)", Value = "kmh" },
            new UnitItem { Name = "مایل بر ساعت (mph)", Value = "mph" },
            new UnitItem { Name = "گره (knot)", Value = "knot" },
            new UnitItem { Name = "فوت بر ثانیه (ft/s)", Value = "fts" }
        };

        // واحدهای مساحت
        private readonly List<UnitItem> areaUnits = new()
        {
            new UnitItem { Name = "متر مربع (m²)", Value = "m2" },
            new UnitItem { Name = "کیلومتر مربع (km²)", Value = "km2" },
            new UnitItem { Name = "سانتی‌متر مربع (cm²)", Value = "cm2" },
            new UnitItem { Name = "میلی‌متر مربع (mm²)", Value = "mm2" },
            new UnitItem { Name = "هکتار (ha)", Value = "ha" },
            new UnitItem { Name = "جریب (acre)", Value = "acre" },
            new UnitItem { Name = "فوت مربع (ft²)", Value = "ft2" },
            new UnitItem { Name = "اینچ مربع (in²)", Value = "in2" }
        };

        // واحدهای فشار
        private readonly List<UnitItem> pressureUnits = new()
        {
            new UnitItem { Name = "پاسکال (Pa)", Value = "Pa" },
            new UnitItem { Name = "کیلوپاسکال (kPa)", Value = "kPa" },
            new UnitItem { Name = "مگاپاسکال (MPa)", Value = "MPa" },
            new UnitItem { Name = "بار (bar)", Value = "bar" },
            new UnitItem { Name = "میلی‌بار (mbar)", Value = "mbar" },
            new UnitItem { Name = "اتمسفر (atm)", Value = "atm" },
            new UnitItem { Name = "پوند بر اینچ مربع (psi)", Value = "psi" },
            new UnitItem { Name = "میلی‌متر جیوه (mmHg)", Value = "mmHg" }
        };

        // واحدهای انرژی
        private readonly List<UnitItem> energyUnits = new()
        {
            new UnitItem { Name = "ژول (J)", Value = "J" },
            new UnitItem { Name = "کیلوژول (kJ)", Value = "kJ" },
            new UnitItem { Name = "کالری (cal)", Value = "cal" },
            new UnitItem { Name = "کیلوکالری (kcal)", Value = "kcal" },
            new UnitItem { Name = "وات ساعت (Wh)", Value = "Wh" },
            new UnitItem { Name = "کیلووات ساعت (kWh)", Value = "kWh" },
            new UnitItem { Name = "الکترون ولت (eV)", Value = "eV" }
        };

        // واحدهای زمان
        private readonly List<UnitItem> timeUnits = new()
        {
            new UnitItem { Name = "ثانیه (s)", Value = "s" },
            new UnitItem { Name = "میلی‌ثانیه (ms)", Value = "ms" },
            new UnitItem { Name = "میکروثانیه (µs)", Value = "us" },
            new UnitItem { Name = "دقیقه (min)", Value = "min" },
            new UnitItem { Name = "ساعت (h)", Value = "h" },
            new UnitItem { Name = "روز (day)", Value = "day" },
            new UnitItem { Name = "هفته (week)", Value = "week" },
            new UnitItem { Name = "ماه (month)", Value = "month" },
            new UnitItem { Name = "سال (year)", Value = "year" }
        };

        /// <summary>
        /// Builds the page by hand. Sequence numbers are fixed literals in source order, and the
        /// diffing matches frames by them, so keep each one constant and give new frames new
        /// numbers rather than computing them. Inside the loops the same numbers repeat on every
        /// pass, and no keys are set, so items are matched by position.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Outermost wrapper. The glass-converter rule in PageStyle gives it right-to-left
            // direction and the full-height background.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "glass-converter");
            // AddMarkupContent inserts the string as raw HTML without escaping, and only constant
            // text is passed here. The \r\n and spaces become whitespace between elements.
            builder.AddMarkupContent(2,
                "<header class=\"glass-header\"><div class=\"un-title-page go-back\"><a href=\"/\" class=\"icon visited glass-back-btn\"><i class=\"ri-arrow-right-line\"></i></a>\r\n" +
                "            <div class=\"header-title\"><i class=\"ri-exchange-line\"></i>\r\n" +
                "                <h1>تبدیل واحدها</h1></div></div>\r\n" +
                "        <div class=\"header-badge\"><i class=\"ri-flashlight-line\"></i>\r\n" +
                "            <span>طول، وزن، حجم، دما، سرعت، مساحت، فشار، انرژی، زمان</span></div></header>\r\n\r\n    ");

            // converter-container and converter-card stay open until the CloseElement calls at the
            // end of the method. Everything in between is nested inside the card.
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "converter-container");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "converter-card");
            // The card icon is always the ruler, whatever category is selected.
            builder.AddMarkupContent(7, "<div class=\"card-icon\"><i class=\"ri-ruler-line\"></i></div>\r\n            ");
            builder.AddMarkupContent(8, "<h2 class=\"card-title\">مبدل واحدهای اندازه\u200Cگیری</h2>\r\n            ");
            builder.AddMarkupContent(9, "<p class=\"card-subtitle\">تبدیل سریع و دقیق بین واحدهای مختلف</p>\r\n            ");

            // دسته‌بندی‌ها
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "category-section");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "category-buttons");
            // One button per entry in categories, in array order.
            foreach (var category in categories)
            {
                builder.OpenElement(14, "button");
                // Adds active only when the key equals selectedCategory, so exactly one button is
                // highlighted after each render once a known key is selected.
                builder.AddAttribute(15, "class", "cat-btn " + (selectedCategory == category.Key ? "active" : ""));
                // The lambda captures this pass's category, because a foreach variable is fresh on
                // each iteration, so each button passes its own key. SelectCategory keeps
                // inputValue but resets both units to that category's defaults.
                builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectCategory(category.Key)));
                // The icon class is interpolated into raw markup; it comes from the static
                // categories array.
                builder.AddMarkupContent(17, $"<i class=\"{category.Icon}\"></i>\r\n                        ");
                builder.OpenElement(18, "span");
                // AddContent escapes the label as text, unlike the markup content beside it.
                builder.AddContent(19, category.Label);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            // بخش تبدیل
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "convert-section");

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "input-group");
            builder.AddMarkupContent(24, "<label class=\"input-label\"><i class=\"ri-input-line\"></i>\r\n                        مقدار\r\n                    </label>\r\n                    ");
            builder.OpenElement(25, "input");
            builder.AddAttribute(26, "type", "number");
            builder.AddAttribute(27, "id", "inputValue");
            builder.AddAttribute(28, "class", "number-input");
            builder.AddAttribute(29, "placeholder", "مقدار را وارد کنید");
            // The value is written out one way from inputValue; there is no two-way binding. User
            // text only reaches inputValue through OnValueChange. It is written with a dot, the
            // only decimal separator a number input accepts.
            builder.AddAttribute(30, "value", inputValue.ToString(CultureInfo.InvariantCulture));
            // oninput fires on each keystroke, so the result updates while typing. OnValueChange
            // ignores text that does not parse.
            builder.AddAttribute(31, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnValueChange));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "input-group");
            builder.AddMarkupContent(34, "<label class=\"input-label\"><i class=\"ri-arrow-right-left-line\"></i>\r\n                        از\r\n                    </label>\r\n                    ");
            // The select has no value attribute. The shown choice comes from the selected flag on
            // its options, and the change event carries the chosen option's value attribute, which
            // is a unit code.
            builder.OpenElement(35, "select");
            builder.AddAttribute(36, "id", "fromUnit");
            builder.AddAttribute(37, "class", "select-input");
            builder.AddAttribute(38, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnFromUnitChange));
            foreach (var unit in fromUnits)
            {
                builder.OpenElement(39, "option");
                builder.AddAttribute(40, "value", unit.Value);
                // A true flag renders the selected attribute and false omits it. If
                // selectedFromUnit matches no option, none is marked.
                builder.AddAttribute(41, "selected", unit.Value == selectedFromUnit);
                builder.AddContent(42, unit.Name);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "swap-btn-container");
            builder.OpenElement(45, "button");
            builder.AddAttribute(46, "class", "swap-btn");
            // Swaps only the two unit codes, not the number. So 1 with m → cm (100) becomes 1 with
            // cm → m (0.01).
            builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SwapUnits));
            builder.AddMarkupContent(48, "<i class=\"ri-swap-line\"></i>");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(49, "div");
            builder.AddAttribute(50, "class", "input-group");
            builder.AddMarkupContent(51, "<label class=\"input-label\"><i class=\"ri-arrow-right-left-line\"></i>\r\n                        به\r\n                    </label>\r\n                    ");
            builder.OpenElement(52, "select");
            builder.AddAttribute(53, "id", "toUnit");
            builder.AddAttribute(54, "class", "select-input");
            // Same pattern as the from select, but its handler also refreshes the display name.
            builder.AddAttribute(55, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnToUnitChange));
            foreach (var unit in toUnits)
            {
                builder.OpenElement(56, "option");
                builder.AddAttribute(57, "value", unit.Value);
                // Marks the option whose code equals selectedToUnit, so after a swap or category
                // change the select shows the new to unit.
                builder.AddAttribute(58, "selected", unit.Value == selectedToUnit);
                builder.AddContent(59, unit.Name);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            // نتیجه
            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "result-box");
            builder.OpenElement(62, "div");
            builder.AddAttribute(63, "class", "result-value");
            builder.OpenElement(64, "span");
            builder.AddAttribute(65, "class", "result-number");
            // AddContent with a double renders it through ToString with the current culture, so
            // unlike the input box the decimal separator can follow the locale. No rounding is
            // done: tiny or huge results appear in exponent form, such as 1E-06 for 1 m² in km²,
            // and floating-point error can show as trailing digits.
            builder.AddContent(66, resultValue);
            builder.CloseElement();
            builder.OpenElement(67, "span");
            builder.AddAttribute(68, "class", "result-unit");
            // Shows the stored name rather than looking up selectedToUnit, so it is only as
            // current as the last handler that set it. An empty name renders nothing.
            builder.AddContent(69, selectedToUnitName);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(70, "<div class=\"result-info\"><i class=\"ri-information-line\"></i>\r\n                    <span>نتیجه تبدیل</span></div>");
            builder.CloseElement();

            // These three calls close, in order, converter-card, converter-container and the outer
            // glass-converter div.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The style block is rendered after the outer div as part of the component's output on
            // every render, so it exists only while the page is shown. As an ordinary style
            // element its rules apply to the whole document, including the * reset of margin and
            // padding.
            builder.AddMarkupContent(71, PageStyle);
        }

        /// <summary>
        /// A raw string literal, so the quotes and braces inside need no escaping and the text is
        /// emitted exactly as written. At widths up to 480px the media query reduces padding and
        /// drops the category grid from three columns to two.
        /// </summary>
        private const string PageStyle = """
<style>
    * {
        margin: 0;
        padding: 0;
        box-sizing: border-box;
    }

    .glass-converter {
        min-height: 100vh;
        background: linear-gradient(145deg, #0f0c29 0%, #302b63 50%, #24243e 100%);
        font-family: 'Vazir', 'Segoe UI', 'Tahoma', sans-serif;
        direction: rtl;
    }

    .glass-header {
        background: rgba(255, 255, 255, 0.08);
        backdrop-filter: blur(16px);
        border-bottom: 1px solid rgba(255, 255, 255, 0.1);
        padding: 16px 24px;
        display: flex;
        justify-content: space-between;
        align-items: center;
        flex-wrap: wrap;
        gap: 16px;
        position: sticky;
        top: 0;
        z-index: 100;
    }

    .un-title-page {
        display: flex;
        align-items: center;
        gap: 12px;
    }

    .glass-back-btn {
        background: rgba(255, 255, 255, 0.1);
        border-radius: 50%;
        width: 40px;
        height: 40px;
        display: flex;
        align-items: center;
        justify-content: center;
        color: white;
        transition: all 0.2s ease;
        text-decoration: none;
        font-size: 24px;
    }

        .glass-back-btn:hover {
            background: rgba(255, 255, 255, 0.2);
            transform: scale(1.05);
        }

    .header-title {
        display: flex;
        align-items: center;
        gap: 10px;
        color: white;
    }

        .header-title i {
            font-size: 28px;
            color: #4fc3f7;
        }

        .header-title h1 {
            font-size: 20px;
            font-weight: 600;
            margin: 0;
        }

    .header-badge {
        background: linear-gradient(135deg, rgba(79, 195, 247, 0.2), rgba(156, 39, 176, 0.2));
        padding: 8px 16px;
        border-radius: 40px;
        color: #4fc3f7;
        font-size: 13px;
        display: flex;
        align-items: center;
        gap: 8px;
        border: 1px solid rgba(79, 195, 247, 0.3);
    }

    .converter-container {
        max-width: 600px;
        margin: 0 auto;
        padding: 40px 20px;
    }

    .converter-card {
        background: rgba(255, 255, 255, 0.08);
        backdrop-filter: blur(20px);
        border-radius: 32px;
        border: 1px solid rgba(255, 255, 255, 0.15);
        padding: 32px 28px;
        box-shadow: 0 25px 50px -12px rgba(0, 0, 0, 0.25);
    }

    .card-icon {
        width: 70px;
        height: 70px;
        margin: 0 auto 20px;
        background: linear-gradient(135deg, rgba(79, 195, 247, 0.3), rgba(156, 39, 176, 0.3));
        border-radius: 24px;
        display: flex;
        align-items: center;
        justify-content: center;
        font-size: 36px;
        color: #4fc3f7;
        border: 1px solid rgba(255, 255, 255, 0.2);
    }

    .card-title {
        text-align: center;
        color: white;
        font-size: 24px;
        font-weight: 700;
        margin-bottom: 8px;
    }

    .card-subtitle {
        text-align: center;
        color: rgba(255, 255, 255, 0.7);
        font-size: 13px;
        margin-bottom: 28px;
    }

    /* دکمه‌های دسته‌بندی */
    .category-section {
        margin-bottom: 28px;
    }

    .category-buttons {
        display: grid;
        grid-template-columns: repeat(3, 1fr);
        gap: 10px;
    }

    .cat-btn {
        background: rgba(255, 255, 255, 0.08);
        border: 1px solid rgba(255, 255, 255, 0.15);
        border-radius: 40px;
        padding: 10px 12px;
        color: rgba(255, 255, 255, 0.7);
        font-size: 12px;
        font-weight: 500;
        display: flex;
        align-items: center;
        justify-content: center;
        gap: 6px;
        cursor: pointer;
        transition: all 0.2s ease;
    }

        .cat-btn i {
            font-size: 14px;
        }

        .cat-btn:hover {
            background: rgba(79, 195, 247, 0.2);
            border-color: #4fc3f7;
        }

        .cat-btn.active {
            background: linear-gradient(135deg, #667eea, #764ba2);
            border-color: transparent;
            color: white;
        }

    /* بخش تبدیل */
    .convert-section {
        margin-bottom: 28px;
    }

    .input-group {
        margin-bottom: 20px;
    }

    .input-label {
        display: flex;
        align-items: center;
        gap: 8px;
        color: rgba(255, 255, 255, 0.9);
        font-size: 13px;
        font-weight: 600;
        margin-bottom: 10px;
    }

        .input-label i {
            font-size: 16px;
            color: #4fc3f7;
        }

    .number-input, .select-input {
        width: 100%;
        padding: 14px 16px;
        background: rgba(0, 0, 0, 0.3);
        border: 1px solid rgba(255, 255, 255, 0.15);
        border-radius: 20px;
        color: white;
        font-size: 15px;
        transition: all 0.3s ease;
        font-family: 'Vazir', monospace;
    }

        .number-input:focus, .select-input:focus {
            outline: none;
            border-color: #4fc3f7;
            background: rgba(0, 0, 0, 0.4);
        }

        .select-input option {
            background: #1a1a2e;
        }

    /* دکمه جابجایی */
    .swap-btn-container {
        display: flex;
        justify-content: center;
        margin: 8px 0;
    }

    .swap-btn {
        background: rgba(79, 195, 247, 0.2);
        border: 1px solid rgba(79, 195, 247, 0.3);
        border-radius: 50%;
        width: 44px;
        height: 44px;
        display: flex;
        align-items: center;
        justify-content: center;
        color: #4fc3f7;
        cursor: pointer;
        transition: all 0.2s ease;
    }

        .swap-btn:hover {
            background: rgba(79, 195, 247, 0.35);
            transform: scale(1.05);
        }

    /* نتیجه */
    .result-box {
        background: linear-gradient(135deg, rgba(79, 195, 247, 0.1), rgba(156, 39, 176, 0.1));
        border-radius: 24px;
        padding: 24px;
        text-align: center;
        border: 1px solid rgba(79, 195, 247, 0.3);
    }

    .result-value {
        display: flex;
        align-items: baseline;
        justify-content: center;
        gap: 10px;
        margin-bottom: 12px;
        flex-wrap: wrap;
    }

    .result-number {
        font-size: 36px;
        font-weight: 700;
        color: white;
        font-family: 'Courier New', monospace;
    }

    .result-unit {
        font-size: 16px;
        color: #4fc3f7;
        font-weight: 600;
    }

    .result-info {
        display: flex;
        align-items: center;
        justify-content: center;
        gap: 6px;
        color: rgba(255, 255, 255, 0.5);
        font-size: 12px;
        padding-top: 12px;
        border-top: 1px solid rgba(255, 255, 255, 0.1);
    }

    /* ریسپانسیو */
    @media (max-width: 480px) {
        .glass-header

    {
        padding: 12px 16px;
    }

    .converter-container {
        padding: 20px 16px;
    }

    .converter-card {
        padding: 24px 20px;
    }

    .card-title {
        font-size: 20px;
    }

    .category-buttons {
        grid-template-columns: repeat(2, 1fr);
        gap: 8px;
    }

    .cat-btn span {
        font-size: 11px;
    }

    .result-number {
        font-size: 28px;
    }

    }
</style>
""";

        /// <summary>
        /// Runs once before the first render. fromUnits and toUnits are empty until SelectCategory
        /// fills them, so without this call the selects would have no options.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            SelectCategory("length");
        }

        /// <summary>
        /// Stores the key, copies that category's list into both selects, sets a fixed default pair
        /// and its display name, then recomputes with the current inputValue. A key with no case is
        /// still stored but leaves the old lists and codes in place. ConvertUnit then takes its
        /// default branch, and the result equals the input.
        /// </summary>
        private void SelectCategory(string category)
        {
            selectedCategory = category;

            // The cases match the nine keys in categories one for one. A new category needs an
            // entry there, a unit list, a case here, a case in ConvertUnit and a converter.
            switch (category)
            {
                // ToList is called twice so the two selects get separate list objects. Each
                // default name literal must equal the Name of the matching list entry, or the
                // label would differ from what OnToUnitChange later shows for the same unit.
                case "length":
                    fromUnits = lengthUnits.ToList();
                    toUnits = lengthUnits.ToList();
                    selectedFromUnit = "m";
                    selectedToUnit = "cm";
                    selectedToUnitName = "سانتی‌متر (cm)";
                    break;
                case "weight":
                    fromUnits = weightUnits.ToList();
                    toUnits = weightUnits.ToList();
                    selectedFromUnit = "kg";
                    selectedToUnit = "g";
                    selectedToUnitName = "گرم (g)";
                    break;
                case "volume":
                    fromUnits = volumeUnits.ToList();
                    toUnits = volumeUnits.ToList();
                    selectedFromUnit = "L";
                    selectedToUnit = "mL";
                    selectedToUnitName = "میلی‌لیتر (mL)";
                    break;
                // With the starting input of 1, this pair shows 1 °C as 33.8 °F: 1 × 9 / 5 + 32.
                case "temperature":
                    fromUnits = temperatureUnits.ToList();
                    toUnits = temperatureUnits.ToList();
                    selectedFromUnit = "C";
                    selectedToUnit = "F";
                    selectedToUnitName = "فارنهایت (°F)";
                    break;
                // Goes from km/h to m/s, so 1 km/h gives 1 / 3.6, about 0.2778 m/s, shown with all
                // its digits.
                case "speed":
                    fromUnits = speedUnits.ToList();
                    toUnits = speedUnits.ToList();
                    selectedFromUnit = "kmh";
                    selectedToUnit = "ms";
                    selectedToUnitName = "متر بر ثانیه (m/s)";
                    break;
                // 1 m² in km² is 1 / 1000000, displayed as 1E-06.
                case "area":
                    fromUnits = areaUnits.ToList();
                    toUnits = areaUnits.ToList();
                    selectedFromUnit = "m2";
                    selectedToUnit = "km2";
                    selectedToUnitName = "کیلومتر مربع (km²)";
                    break;
                case "pressure":
                    fromUnits = pressureUnits.ToList();
                    toUnits = pressureUnits.ToList();
                    selectedFromUnit = "Pa";
                    selectedToUnit = "bar";
                    selectedToUnitName = "بار (bar)";
                    break;
                // 1 J in kcal is 1 / 4184, about 0.000239.
                case "energy":
                    fromUnits = energyUnits.ToList();
                    toUnits = energyUnits.ToList();
                    selectedFromUnit = "J";
                    selectedToUnit = "kcal";
                    selectedToUnitName = "کیلوکالری (kcal)";
                    break;
                case "time":
                    fromUnits = timeUnits.ToList();
                    toUnits = timeUnits.ToList();
                    selectedFromUnit = "s";
                    selectedToUnit = "min";
                    selectedToUnitName = "دقیقه (min)";
                    break;
            }

            UpdateResult();
        }

        private void OnValueChange(ChangeEventArgs e)
        {
            // An entry that does not parse as a double leaves both inputValue and the displayed
            // result at their last values. That includes an empty box or a half-typed number.
            // Parsing uses the invariant culture, because a number input always reports a dot as
            // its decimal separator, whatever the device locale.
            if (double.TryParse(e.Value?.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
            {
                // A very large number still parses. If the conversion overflows, the result
                // becomes infinity and is displayed as such.
                inputValue = value;
                UpdateResult();
            }
        }

        /// <summary>
        /// Stores the new from code and recomputes. A null event value becomes an empty code, which
        /// every converter treats as its base unit through the default arm. The to name stays as it
        /// is because the to unit has not changed.
        /// </summary>
        private void OnFromUnitChange(ChangeEventArgs e)
        {
            selectedFromUnit = e.Value?.ToString() ?? "";
            UpdateResult();
        }

        /// <summary>
        /// Stores the new to code and looks up its display name in toUnits by code. A code missing
        /// from the list gives an empty name, while the converter treats that code as the base
        /// unit.
        /// </summary>
        private void OnToUnitChange(ChangeEventArgs e)
        {
            selectedToUnit = e.Value?.ToString() ?? "";
            selectedToUnitName = toUnits.FirstOrDefault(u => u.Value == selectedToUnit)?.Name ?? "";
            UpdateResult();
        }

        /// <summary>
        /// Exchanges the two codes and recomputes with the same inputValue. The name lookup uses
        /// toUnits, which holds the same units as fromUnits, so the old from code is found there.
        /// Example: 1 with m → cm (100) becomes 1 with cm → m, giving 0.01 with the metre label.
        /// </summary>
        private void SwapUnits()
        {
            var temp = selectedFromUnit;
            selectedFromUnit = selectedToUnit;
            selectedToUnit = temp;
            selectedToUnitName = toUnits.FirstOrDefault(u => u.Value == selectedToUnit)?.Name ?? "";
            UpdateResult();
        }

        /// <summary>
        /// The one place where the result is recomputed. Every handler ends here after changing
        /// state, so the result matches the current value, category and codes. StateHasChanged then
        /// requests a re-render so the new number and name appear.
        /// </summary>
        private void UpdateResult()
        {
            resultValue = ConvertUnit(inputValue, selectedFromUnit, selectedToUnit);
            StateHasChanged();
        }

        /// <summary>
        /// Picks the converter by selectedCategory, not by the unit codes. Codes overlap between
        /// categories (ms is m/s for speed and milliseconds for time), so the category gives a code
        /// its meaning. Each converter maps the value into one base unit with a switch on fromUnit,
        /// then out of it with a switch on toUnit, and an unknown code on either side counts as the
        /// base unit. Equal codes give the input back, possibly off in the last digit.
        /// </summary>
        private double ConvertUnit(double value, string fromUnit, string toUnit)
        {
            switch (selectedCategory)
            {
                // Base is the metre. Example: 5 ft → 5 × 0.3048 = 1.524 m → 1.524 / 0.0254, about
                // 60 in. From mm to um: 1 mm / 1000 = 0.001 m, × 1000000 = 1000 um.
                case "length":
                    return ConvertLength(value, fromUnit, toUnit);
                // Base is the kilogram. 1 lb → 0.453592 kg → × 1000 = 453.592 g. A carat is 0.0002
                // kg, so 1 g is 5 ct.
                case "weight":
                    return ConvertWeight(value, fromUnit, toUnit);
                // Base is the litre. mL and cm3 use the same factor, so converting between them
                // returns the value unchanged. 2 gal → 2 × 3.78541 = 7.57082 L.
                case "volume":
                    return ConvertVolume(value, fromUnit, toUnit);
                // Base is Celsius, and these steps include offsets, not just factors. 212 °F →
                // (212 − 32) × 5 / 9 = 100 °C; 0 K → −273.15 °C; 80 Re → 80 × 1.25 = 100 °C;
                // 491.67 Ra → 0 °C. No range check is applied, so negative inputs use the same
                // formulas.
                case "temperature":
                    return ConvertTemperature(value, fromUnit, toUnit);
                // Base is metres per second, and here ms means m/s. 36 km/h → 10 m/s → 10 /
                // 0.3048, about 32.81 ft/s.
                case "speed":
                    return ConvertSpeed(value, fromUnit, toUnit);
                // Base is the square metre. 1 ha → 10000 m² → 10000 / 4046.86, about 2.471 acres.
                case "area":
                    return ConvertArea(value, fromUnit, toUnit);
                // Base is the pascal. 1 atm → 101325 Pa → / 100000 = 1.01325 bar.
                case "pressure":
                    return ConvertPressure(value, fromUnit, toUnit);
                // Base is the joule. The eV factor is tiny, so 1 J becomes about 6.24E+18 eV,
                // shown in exponent form. 1 kWh → 3600000 J → / 4184, about 860.4 kcal.
                case "energy":
                    return ConvertEnergy(value, fromUnit, toUnit);
                // Base is the second, and here ms means milliseconds. A year is 365 × 86400 =
                // 31536000 s, and a month is one twelfth of that, 2628000 s. So 1 year gives 12
                // months, and 1 month gives about 30.42 days.
                case "time":
                    return ConvertTime(value, fromUnit, toUnit);
                // Reached only when selectedCategory holds a key with no case, and then the input
                // is shown unchanged.
                default:
                    return value;
            }
        }

        // ============ توابع تبدیل طول ============
        private double ConvertLength(double value, string fromUnit, string toUnit)
        {
            // تبدیل به متر
            double meters = fromUnit switch
            {
                "m" => value,
                "km" => value * 1000,
                "cm" => value / 100,
                "mm" => value / 1000,
                "um" => value / 1000000,
                "nm" => value / 1000000000,
                "mile" => value * 1609.344,
                "yd" => value * 0.9144,
                "ft" => value * 0.3048,
                "in" => value * 0.0254,
                "nmi" => value * 1852,
                _ => value
            };

            // تبدیل از متر به واحد مقصد
            return toUnit switch
            {
                "m" => meters,
                "km" => meters / 1000,
                "cm" => meters * 100,
                "mm" => meters * 1000,
                "um" => meters * 1000000,
                "nm" => meters * 1000000000,
                "mile" => meters / 1609.344,
                "yd" => meters / 0.9144,
                "ft" => meters / 0.3048,
                "in" => meters / 0.0254,
                "nmi" => meters / 1852,
                _ => meters
            };
        }

        // ============ توابع تبدیل وزن ============
        private double ConvertWeight(double value, string fromUnit, string toUnit)
        {
            // تبدیل به کیلوگرم
            double kg = fromUnit switch
            {
                "kg" => value,
                "g" => value / 1000,
                "mg" => value / 1000000,
                "ug" => value / 1000000000,
                "t" => value * 1000,
                "lb" => value * 0.453592,
                "oz" => value * 0.0283495,
                "ct" => value * 0.0002,
                _ => value
            };

            // تبدیل از کیلوگرم به واحد مقصد
            return toUnit switch
            {
                "kg" => kg,
                "g" => kg * 1000,
                "mg" => kg * 1000000,
                "ug" => kg * 1000000000,
                "t" => kg / 1000,
                "lb" => kg / 0.453592,
                "oz" => kg / 0.0283495,
                "ct" => kg / 0.0002,
                _ => kg
            };
        }

        // ============ توابع تبدیل حجم ============
        private double ConvertVolume(double value, string fromUnit, string toUnit)
        {
            // تبدیل به لیتر
            double liters = fromUnit switch
            {
                "L" => value,
                "mL" => value / 1000,
                "m3" => value * 1000,
                "cm3" => value / 1000,
                "gal" => value * 3.78541,
                "impgal" => value * 4.54609,
                "pt" => value * 0.473176,
                "cup" => value * 0.236588,
                _ => value
            };

            // تبدیل از لیتر به واحد مقصد
            return toUnit switch
            {
                "L" => liters,
                "mL" => liters * 1000,
                "m3" => liters / 1000,
                "cm3" => liters * 1000,
                "gal" => liters / 3.78541,
                "impgal" => liters / 4.54609,
                "pt" => liters / 0.473176,
                "cup" => liters / 0.236588,
                _ => liters
            };
        }

        // ============ توابع تبدیل دما ============
        private double ConvertTemperature(double value, string fromUnit, string toUnit)
        {
            // تبدیل به سلسیوس
            double celsius = fromUnit switch
            {
                "C" => value,
                "F" => (value - 32) * 5 / 9,
                "K" => value - 273.15,
                "Re" => value * 1.25,
                "Ra" => (value - 491.67) * 5 / 9,
                _ => value
            };

            // تبدیل از سلسیوس به واحد مقصد
            return toUnit switch
            {
                "C" => celsius,
                "F" => celsius * 9 / 5 + 32,
                "K" => celsius + 273.15,
                "Re" => celsius * 0.8,
                "Ra" => celsius * 9 / 5 + 491.67,
                _ => celsius
            };
        }

        // ============ توابع تبدیل سرعت ============
        private double ConvertSpeed(double value, string fromUnit, string toUnit)
        {
            // تبدیل به متر بر ثانیه
            double mps = fromUnit switch
            {
                "ms" => value,
                "kmh" => value / 3.6,
                "mph" => value * 0.44704,
                "knot" => value * 0.514444,
                "fts" => value * 0.3048,
                _ => value
            };

            // تبدیل از متر بر ثانیه به واحد مقصد
            return toUnit switch
            {
                "ms" => mps,
                "kmh" => mps * 3.6,
                "mph" => mps / 0.44704,
                "knot" => mps / 0.514444,
                "fts" => mps / 0.3048,
                _ => mps
            };
        }

        // ============ توابع تبدیل مساحت ============
        private double ConvertArea(double value, string fromUnit, string toUnit)
        {
            // تبدیل به متر مربع
            double m2 = fromUnit switch
            {
                "m2" => value,
                "km2" => value * 1000000,
                "cm2" => value / 10000,
                "mm2" => value / 1000000,
                "ha" => value * 10000,
                "acre" => value * 4046.86,
                "ft2" => value * 0.092903,
                "in2" => value * 0.00064516,
                _ => value
            };

            // تبدیل از متر مربع به واحد مقصد
            return toUnit switch
            {
                "m2" => m2,
                "km2" => m2 / 1000000,
                "cm2" => m2 * 10000,
                "mm2" => m2 * 1000000,
                "ha" => m2 / 10000,
                "acre" => m2 / 4046.86,
                "ft2" => m2 / 0.092903,
                "in2" => m2 / 0.00064516,
                _ => m2
            };
        }

        // ============ توابع تبدیل فشار ============
        private double ConvertPressure(double value, string fromUnit, string toUnit)
        {
            // تبدیل به پاسکال
            double pa = fromUnit switch
            {
                "Pa" => value,
                "kPa" => value * 1000,
                "MPa" => value * 1000000,
                "bar" => value * 100000,
                "mbar" => value * 100,
                "atm" => value * 101325,
                "psi" => value * 6894.76,
                "mmHg" => value * 133.322,
                _ => value
            };

            // تبدیل از پاسکال به واحد مقصد
            return toUnit switch
            {
                "Pa" => pa,
                "kPa" => pa / 1000,
                "MPa" => pa / 1000000,
                "bar" => pa / 100000,
                "mbar" => pa / 100,
                "atm" => pa / 101325,
                "psi" => pa / 6894.76,
                "mmHg" => pa / 133.322,
                _ => pa
            };
        }

        // ============ توابع تبدیل انرژی ============
        private double ConvertEnergy(double value, string fromUnit, string toUnit)
        {
            // تبدیل به ژول
            double j = fromUnit switch
            {
                "J" => value,
                "kJ" => value * 1000,
                "cal" => value * 4.184,
                "kcal" => value * 4184,
                "Wh" => value * 3600,
                "kWh" => value * 3600000,
                "eV" => value * 1.602176634e-19,
                _ => value
            };

            // تبدیل از ژول به واحد مقصد
            return toUnit switch
            {
                "J" => j,
                "kJ" => j / 1000,
                "cal" => j / 4.184,
                "kcal" => j / 4184,
                "Wh" => j / 3600,
                "kWh" => j / 3600000,
                "eV" => j / 1.602176634e-19,
                _ => j
            };
        }

        // ============ توابع تبدیل زمان ============
        private double ConvertTime(double value, string fromUnit, string toUnit)
        {
            // تبدیل به ثانیه
            double seconds = fromUnit switch
            {
                "s" => value,
                "ms" => value / 1000,
                "us" => value / 1000000,
                "min" => value * 60,
                "h" => value * 3600,
                "day" => value * 86400,
                "week" => value * 604800,
                "month" => value * 2628000,
                "year" => value * 31536000,
                _ => value
            };

            // تبدیل از ثانیه به واحد مقصد
            return toUnit switch
            {
                "s" => seconds,
                "ms" => seconds * 1000,
                "us" => seconds * 1000000,
                "min" => seconds / 60,
                "h" => seconds / 3600,
                "day" => seconds / 86400,
                "week" => seconds / 604800,
                "month" => seconds / 2628000,
                "year" => seconds / 31536000,
                _ => seconds
            };
        }

        /// <summary>
        /// One option of a unit select. Name is the visible label and is also copied into
        /// selectedToUnitName. Value is the code the select sends back, which the converter
        /// switches match case-sensitively.
        /// </summary>
        private class UnitItem
        {
            /// <summary>
            /// The empty defaults keep both properties non-null when an initializer leaves one out.
            /// </summary>
            public string Name { get; set; } = "";
            /// <summary>
            /// A code with no arm in its category's converter still converts, but as that
            /// converter's base unit.
            /// </summary>
            public string Value { get; set; } = "";
        }
    }
}
