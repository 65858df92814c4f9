/*
 * bUnit tests render the converter pages with the app's services and drive them through their
 * markup. They cover the date converter in both directions and its error messages, and the unit
 * converter's swap, category change and number handling under a culture that writes decimals with
 * a comma. They also check the number-to-words page when the browser refuses the copy.
 */
using System.Globalization;
using Bunit;
using Microsoft.JSInterop;
using SynoTia.Components.Pages.Convertor;
using SynoTia.Components.Pages.Date;
using SynoTia.Components.Pages.Enginers;

namespace SynoTia.Tests;

/// <summary>Tools whose work is C#: rendered with the app's services, used through their markup.</summary>
public class ConverterTests : AppTestContext
{
    [Fact]
    public void ConvertToDate_converts_both_ways()
    {
        var page = Render<ConvertToDate>();
        page.Find("input.date-input").Input("1402/01/01");
        page.Find(".convert-btn").Click();
        // Solar Hijri 1402/01/01 is 21 March 2023.
        Assert.Equal("2023/03/21", page.Find(".result-value span").TextContent);

        // Clicking the inactive toggle reverses the direction to Gregorian to Solar Hijri.
        page.Find("button.toggle-btn:not(.active)").Click();
        page.Find("input.date-input").Input("2024/03/20");
        page.Find(".convert-btn").Click();
        Assert.Equal("1403/01/01", page.Find(".result-value span").TextContent);
    }

    [Theory]
    [InlineData("", "لطفاً تاریخ را وارد کنید")]
    [InlineData("1402-01-01", "فرمت تاریخ نامعتبر است")]
    [InlineData("1402/ab/01", "لطفاً اعداد معتبر وارد کنید")]
    [InlineData("1402/12/31", "تاریخ شمسی نامعتبر است")]
    public void ConvertToDate_shows_the_error_for_bad_input(string input, string error)
    {
        var page = Render<ConvertToDate>();
        page.Find("input.date-input").Input(input);
        page.Find(".convert-btn").Click();
        Assert.Contains(error, page.Find(".result-value span").TextContent);
    }

    [Fact]
    public void UnitConverter_converts_swaps_and_changes_category()
    {
        var page = Render<UnitConverter>();
        page.Find("#inputValue").Input("2.5");
        // The default pair multiplies by 100: 2.5 gives 250.
        Assert.Equal("250", page.Find(".result-number").TextContent);

        page.Find(".swap-btn").Click();
        // Swapped, the factor inverts: 2.5 × 0.01 = 0.025.
        Assert.Equal("0.025", page.Find(".result-number").TextContent);

        page.Find("button.cat-btn:contains('دما')").Click();
        page.Find("#inputValue").Input("100");
        // 100 gives 212, as 100 × 9 / 5 + 32 does.
        Assert.Equal("212", page.Find(".result-number").TextContent);
    }

    [Fact]
    public void UnitConverter_reads_and_writes_the_number_inputs_dot_where_the_culture_uses_a_comma()
    {
        var culture = CultureInfo.CurrentCulture;
        // de-DE writes 2,5 for two and a half, so reading "2.5" with this culture would go wrong.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var page = Render<UnitConverter>();
            page.Find("#inputValue").Input("2.5");
            Assert.Equal("250", page.Find(".result-number").TextContent);
            // The input's value keeps its dot, as number inputs require.
            Assert.Equal("2.5", page.Find("#inputValue").GetAttribute("value"));
        }
        finally
        {
            // The culture is restored even when an assertion fails, so later tests keep their own.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void NumberToText_says_when_the_browser_refuses_the_copy()
    {
        JSInterop.Setup<string>("numberToPersianWords", _ => true).SetResult("دوازده");
        // The copy's JS call throws, as when the browser refuses clipboard access.
        JSInterop.SetupVoid("navigator.clipboard.writeText", _ => true).SetException(new JSException("denied"));
        var page = Render<NumberToText>();
        page.Find("#numberInput").Input("12");
        page.Find(".glass-copy-btn").Click();
        // Exactly one alert, carrying the copy-failed message.
        Assert.Equal("کپی متن انجام نشد!", JSInterop.Invocations["alert"].Single().Arguments[0]);
    }
}
