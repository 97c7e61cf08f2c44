/*
 * Checks the posts page for one car wash, whose id comes from the page address. The table lists
 * only that car wash's posts, and creating or editing a post keeps it tied to that car wash. Where
 * a test needs something to keep apart, it first creates a second car wash with one post through
 * the API.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using BeldeBex.Client.Layout;
using BeldeBex.Client.Pages.Organization.Posts;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.Dto;
using CarWashes = BeldeBex.Common.CQRS.CarWashes;
using Posts = BeldeBex.Common.CQRS.Posts;

namespace BeldeBex.Client.Tests;

public class PostsTests : AppTest
{
    /// <summary>
    /// The car wash that starts with two posts.
    /// </summary>
    private static readonly Guid CarWashId = Guid.Parse("40000000-0000-0000-0000-000000000001");

    private async Task<IRenderedComponent<MainLayout>> OpenPage()
    {
        await SignIn();
        var page = RenderPage<PostsPage>($"/PostsPage?CarWashId={CarWashId}");
        // The rows and the car wash record must both be loaded before a test acts.
        page.WaitForAssertion(() => Assert.Equal(2, Rows(page).Count));
        WaitForLoaded<PostsPage>(page, "CarWash");
        return page;
    }

    private async Task<Guid> AddCarWashWithAPost()
    {
        await SignIn();
        var carWash = await Services.GetRequiredService<ICarWashesApi>().Create(new CarWashes.CreateCommand
            { CompanyId = Guid.Parse("30000000-0000-0000-0000-000000000001"), Name = "Вторая", Address = "Пушкина, 7" });
        // Code 9 shows in the row padded to four digits, as 0009.
        await Services.GetRequiredService<IPostsApi>().Create(new Posts.CreateCommand { CarWashId = carWash.Id, Name = "Пост В", Code = 9 });
        return carWash.Id;
    }

    /// <summary>
    /// All posts across car washes, read back through the API to check stored car wash ids.
    /// </summary>
    private async Task<List<PostDto>> Stored()
        => (await Services.GetRequiredService<IPostsApi>().Get(new Posts.GetQuery())).Items.ToList();

    [Fact]
    public async Task ListsOnlyThePostsOfTheCarWashInTheAddress()
    {
        var otherId = await AddCarWashWithAPost();
        var page = await OpenPage();
        // Codes are shown zero-padded, for example 0102 and 0101, and Пост 2 lists above Пост 1.
        Assert.Equal(["Пост 2 Wash 0102", "Пост 1 Wash 0101"], Rows(page));

        // The same page type for the other car wash shows only its own single post.
        var other = RenderPage<PostsPage>($"/PostsPage?CarWashId={otherId}");
        other.WaitForAssertion(() => Assert.Equal(["Пост В Wash 0009"], Rows(other)));
    }

    [Fact]
    public async Task NewPostBelongsToThePagesCarWashOnly()
    {
        var otherId = await AddCarWashWithAPost();
        var page = await OpenPage();
        Click(page, "Создать");

        page.FindAll(".mud-dialog input")[0].Change("Пост А");
        // The third input is the code; 7 appears as 0007.
        page.FindAll(".mud-dialog input")[2].Change("7");
        page.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Equal("Пост А Wash 0007", Rows(page)[0]));
        Assert.Equal(3, Rows(page).Count);
        Assert.Equal(CarWashId, (await Stored()).Single(p => p.Name == "Пост А").CarWashId);
        // The other car wash still has exactly one post, so the new one was not added there.
        Assert.Single((await Services.GetRequiredService<IPostsApi>().Get(new Posts.GetQuery { CarWashId = otherId })).Items);
    }

    [Fact]
    public async Task EditKeepsTheCarWashAndSaves()
    {
        var page = await OpenPage();
        // Row 0 is Пост 2, whose name fills the dialog's first input.
        ClickRow(page, 0);
        page.WaitForAssertion(() => Assert.Equal("Пост 2", page.Find(".mud-dialog input").GetAttribute("value")));

        page.Find(".mud-dialog input").Change("Пост 2Б");
        page.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Equal("Пост 2Б Wash 0102", Rows(page)[0]));
        // Renaming leaves the stored car wash id unchanged.
        Assert.Equal(CarWashId, (await Stored()).Single(p => p.Name == "Пост 2Б").CarWashId);
    }
}
