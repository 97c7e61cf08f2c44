/*
 * Drives the car-wash status page against the in-process API. Each test signs in, opens the page
 * and expands the seed car wash into two cards of post tables, then acts on one post's row.
 * Outcomes are checked in the markup or by querying the posts and software-update APIs directly.
 * OpenExpanded holds the shared opening steps and returns only once both cards list two posts, so
 * later lookups by card index and post name find rows that exist. Report reads a post's stored
 * system data, so a test can compare values from before and after a dialog.
 */
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using BeldeBex.Client.Layout;
using BeldeBex.Client.Pages.Organization.CarWashes;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.UpdatePostSoftware;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.SoftwareUpdates;
using CarWashes = BeldeBex.Common.CQRS.CarWashes;
using Posts = BeldeBex.Common.CQRS.Posts;

namespace BeldeBex.Client.Tests;

public class CarWashesStatusTests : AppTest
{
    /// <summary>
    /// Id of the seed car wash, used by Report to filter the system-data query.
    /// </summary>
    private static readonly Guid CarWashId = Guid.Parse("40000000-0000-0000-0000-000000000001");

    /// <summary>
    /// The status page with the seed car wash expanded into its two post tables.
    /// </summary>
    private async Task<IRenderedComponent<MainLayout>> OpenExpanded()
    {
        await SignIn();
        var page = RenderPage<CarWashesStatusPage>("/CarWashesStatusPage");
        page.WaitForAssertion(() => Assert.Contains("Мойка на Баумана", page.Markup));
        // The first button of the first table row expands the seed car wash; the nested "tbody
        // tbody tr" rows are the posts inside each card.
        ClickRow(page, 0);
        // Both cards are awaited separately, because a test may click in either one, and indexing
        // a card before its rows render would fail.
        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll(".mud-card")[0].QuerySelectorAll("tbody tbody tr").Length));
        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll(".mud-card")[1].QuerySelectorAll("tbody tbody tr").Length));
        return page;
    }

    /// <summary>
    /// Single throws unless exactly one post carries the name, so post names must stay unique
    /// within the car wash.
    /// </summary>
    private async Task<PostSystemDataDto> Report(string postName)
        => (await Services.GetRequiredService<IPostsApi>().Get(new Posts.GetSystemDataQuery { CarWashId = CarWashId })).Items.Single(p => p.Name == postName);

    /// <summary>
    /// Clicks the first button of the named post's row in the given card; in these tests card 0
    /// opens the restart dialog and card 1 the update dialog. WaitForAssertion retries until the
    /// row exists.
    /// </summary>
    private static void ClickInCard(IRenderedComponent<MainLayout> page, int card, string postName)
        => page.WaitForAssertion(() => page.FindAll(".mud-card")[card].QuerySelectorAll("tbody tbody tr")
            .Single(r => r.TextContent.Contains(postName)).QuerySelector("button")!.Click());

    [Fact]
    public async Task ExpandingACarWashShowsOnlyItsPostsStatusAndSystemData()
    {
        await SignIn();
        // A second car wash with its own post, so the test can show that expanding one car wash
        // does not pull in another's posts.
        var other = await Services.GetRequiredService<ICarWashesApi>().Create(new CarWashes.CreateCommand
            { CompanyId = Guid.Parse("30000000-0000-0000-0000-000000000001"), Name = "Вторая", Address = "Пушкина, 7" });
        await Services.GetRequiredService<IPostsApi>().Create(new Posts.CreateCommand { CarWashId = other.Id, Name = "Пост В", Code = 9 });

        var page = RenderPage<CarWashesStatusPage>("/CarWashesStatusPage");
        // Two rows are expected: the seed car wash and the one just created. The row is found by
        // its name rather than its index, so row order does not matter.
        page.WaitForAssertion(() => Assert.Equal(2, Rows(page).Count));
        page.WaitForAssertion(() => page.FindAll("tbody tr").Single(r => r.TextContent.Contains("Мойка на Баумана")).QuerySelector("button")!.Click());

        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll(".mud-card")[1].QuerySelectorAll("tbody tbody tr").Length));
        // Order() sorts the first-cell texts, so the comparison does not depend on the order in
        // which the posts arrive.
        page.WaitForAssertion(() => Assert.Equal(["Пост 1", "Пост 2"],
            page.FindAll(".mud-card")[0].QuerySelectorAll("tbody tbody tr td:first-child").Select(c => c.TextContent).Order()));
        Assert.DoesNotContain("Пост В", page.Markup);
    }

    [Fact]
    public async Task RestartIsSentAndThePostReportsAgain()
    {
        var page = await OpenExpanded();
        // Read before the restart so that the later ReceivedAt must be strictly newer, which shows
        // the post reported again.
        var before = (await Report("Пост 1")).ReceivedAt;
        ClickInCard(page, 0, "Пост 1");
        page.WaitForAssertion(() => Assert.Contains("клиентскую сессию", page.Find(".mud-dialog").TextContent));

        // Ticks the dialog's checkbox and then submits the form, as a user confirming the restart
        // would.
        page.Find(".mud-dialog input[type=checkbox]").Change(true);
        page.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".mud-dialog")));
        Assert.True((await Report("Пост 1")).ReceivedAt > before);
    }

    [Fact]
    public async Task UpdateNeedsABuildAndItsPackageAndChangesTheSystemData()
    {
        var page = await OpenExpanded();
        ClickInCard(page, 1, "Пост 2");
        // The submit button starts disabled while neither a build nor a package is chosen.
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll(".mud-dialog button[disabled]")));
        var api = Services.GetRequiredService<IUpdatePostSoftwareApi>();
        var builds = (await api.Get(new GetExtraBuildsQuery())).Items;
        var buildSelect = page.FindComponent<MudSelect<SoftwareBuildDto>>().Instance;

        // ValueChanged is invoked inside InvokeAsync so that the handler runs on the renderer's
        // dispatcher, as a real pick would.
        await page.InvokeAsync(() => buildSelect.ValueChanged.InvokeAsync(builds.First(b => b.BuildId == 42)));
        // The package select shows up only once a build has been picked.
        page.WaitForAssertion(() => Assert.Single(page.FindComponents<MudSelect<SoftwareBuildArtifactDto>>()));
        var packages = page.FindComponent<MudSelect<SoftwareBuildArtifactDto>>();
        // With a build but no package, submit is still disabled.
        Assert.NotEmpty(page.FindAll(".mud-dialog button[disabled]"));
        var newer = (await api.Get(new GetExtraBuildArtifactsQuery { BuildId = 42 })).Items.Single();
        await page.InvokeAsync(() => packages.Instance.ValueChanged.InvokeAsync(newer));
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".mud-dialog button[disabled]")));

        // Switching to build 41 clears the chosen package and disables submit again, so a package
        // of build 42 cannot be sent with build 41.
        await page.InvokeAsync(() => buildSelect.ValueChanged.InvokeAsync(builds.First(b => b.BuildId == 41)));
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll(".mud-dialog button[disabled]")));
        Assert.Null(packages.Instance.Value);
        // The last package of build 41; ChosenBuildLoadsOnlyItsOwnPackages shows its order, and
        // this is the debug archive expected in the row below.
        var package = (await api.Get(new GetExtraBuildArtifactsQuery { BuildId = 41 })).Items.Last();
        await page.InvokeAsync(() => packages.Instance.ValueChanged.InvokeAsync(package));
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".mud-dialog button[disabled]")));
        page.Find(".mud-dialog form").Submit();

        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".mud-dialog")));
        // Clicks the header button of the second card, then waits for that post's row text to name
        // the build and package that were just sent.
        page.FindAll(".mud-card")[1].QuerySelector(".mud-card-header button")!.Click();
        page.WaitForAssertion(() => Assert.Contains("post-firmware 2.3.0 post-2.3.0-debug.tar.gz",
            Text(page.FindAll(".mud-card")[1].QuerySelectorAll("tbody tbody tr").Single(r => r.TextContent.Contains("Пост 2")))));
    }

    [Fact]
    public async Task ChosenBuildLoadsOnlyItsOwnPackages()
    {
        var page = await OpenExpanded();
        ClickInCard(page, 1, "Пост 2");
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll(".mud-dialog button[disabled]")));
        var builds = (await Services.GetRequiredService<IUpdatePostSoftwareApi>().Get(new GetExtraBuildsQuery())).Items;

        await page.InvokeAsync(() => page.FindComponent<MudSelect<SoftwareBuildDto>>().Instance.ValueChanged.InvokeAsync(builds.First(b => b.BuildId == 41)));
        page.WaitForAssertion(() => Assert.Single(page.FindComponents<MudSelect<SoftwareBuildArtifactDto>>()));
        // Clicking the input control opens the popover that lists the build's packages.
        page.FindComponent<MudSelect<SoftwareBuildArtifactDto>>().Find(".mud-input-control").Click();

        // Exactly the two numbered packages of build 41 are listed, with none from build 42.
        page.WaitForAssertion(() => Assert.Equal(["1. post-2.3.0.tar.gz", "2. post-2.3.0-debug.tar.gz"],
            page.FindAll(".mud-popover-open .mud-list-item").Select(i => i.TextContent.Trim())));
    }

    [Fact]
    public async Task CancelInEitherDialogChangesNothing()
    {
        var page = await OpenExpanded();
        // Snapshot taken before either dialog opens, to compare after both are cancelled.
        var before = await Report("Пост 1");

        ClickInCard(page, 0, "Пост 1");
        // Cancels the dialog from the first card; the second card's dialog is cancelled in the
        // same way below.
        Click(page, "Отмена");
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".mud-dialog")));
        ClickInCard(page, 1, "Пост 1");
        Click(page, "Отмена");
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".mud-dialog")));

        var after = await Report("Пост 1");
        // The three fields are compared as one tuple, so any change to time, build or package
        // fails the test.
        Assert.Equal((before.ReceivedAt, before.BuildName, before.ArtifactName), (after.ReceivedAt, after.BuildName, after.ArtifactName));
    }
}
