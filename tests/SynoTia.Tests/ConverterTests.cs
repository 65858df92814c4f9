using Bunit;
using SynoTia.Components.Pages.Convertor;
using SynoTia.Components.Pages.Date;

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
        Assert.Equal("2023/03/21", page.Find(".result-value span").TextContent);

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
        Assert.Equal("250", page.Find(".result-number").TextContent);

        page.Find(".swap-btn").Click();
        Assert.Equal("0.025", page.Find(".result-number").TextContent);

        page.Find("button.cat-btn:contains('دما')").Click();
        page.Find("#inputValue").Input("100");
        Assert.Equal("212", page.Find(".result-number").TextContent);
    }
}
