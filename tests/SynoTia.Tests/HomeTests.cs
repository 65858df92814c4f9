namespace SynoTia.Tests;

/// <summary>Home and the category pages, used in the browser against the servers' stand-in.</summary>
[Collection(ProgramCollection.Name)]
public class HomeTests(ProgramFixture program)
{
    [Fact]
    public async Task Home_lists_the_servers_categories_and_projects()
    {
        var page = await program.NewPageAsync();
        await page.GotoAsync("/home");

        await page.GetByText("ماشین حساب‌ها").First.WaitForAsync();
        await page.GetByText("تبدیل واحد").First.WaitForAsync();
    }
}
