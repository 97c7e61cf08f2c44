/*
 * Dialog that requests a software update for one post. It loads a page of up to 20 builds, lets
 * the user pick a build and then one of that build's artifacts, and submits a CreateCommand
 * through IUpdatePostSoftwareApi. The Command field collects PostId at init, BuildId when a build
 * is chosen, and ArtifactName when an artifact is chosen. Choosing a build goes through the
 * SelectedBuild setter, which clears the artifact and starts LoadArtifacts without awaiting it.
 * The dialog closes with the command only after both selections exist and the create call returns
 * a non-null result.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using BeldeBex.Client.Services;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.Base;
using BeldeBex.Common.CQRS.UpdatePostSoftware;
using BeldeBex.Common.Dto;
using BeldeBex.Common.Dto.SoftwareUpdates;
using BeldeBex.Common.Extensions;

namespace BeldeBex.Client.Pages.Organization.CarWashes;

public class UpdatePostSoftwareDialog : ComponentBase
{
    
    [CascadingParameter]
    public MudDialogInstance ModalInstance { get; set; } = null!;

    [Parameter]
    public required PostSystemDataDto Post { get; set; }
    
    [Inject]
    public required ISpinnerService Spinner { get; set; }
    
    [Inject]
    public required IUpdatePostSoftwareApi UpdatesApi { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Command is created by its field initializer, so it already exists here; PostId stays
        // fixed for the life of the dialog.
        Command.PostId = Post.Id;
        
        // Only one page of 20 builds is requested, so builds beyond those returned never appear in
        // the list.
        var buildsQuery = new GetExtraBuildsQuery()
        {
            ItemsOnPage = 20
        };
        var builds = await Spinner.Load(async () => await UpdatesApi.Get(buildsQuery));
        Builds = builds.Items.ToArray();
    }

    /// <summary>
    /// Builds stays null until the load finishes, and until then the build select renders with no
    /// items.
    /// </summary>
    protected SoftwareBuildDto[]? Builds;
    private SoftwareBuildDto? _selectedBuild;

    /// <summary>
    /// Artifacts is null until the first build is chosen and its artifacts load, which keeps the
    /// artifact select hidden.
    /// </summary>
    protected SoftwareBuildArtifactDto[]? Artifacts;
    private SoftwareBuildArtifactDto? _selectedArtifact;

    /// <summary>
    /// Keeps Command.BuildId in step with the selected build. Clearing the build sets BuildId to 0
    /// and returns without touching Artifacts, so the previous list stays.
    /// </summary>
    private async Task LoadArtifacts()
    {
        if (SelectedBuild == null)
        {
            Command.BuildId = 0;
            return;
        }
        Command.BuildId = SelectedBuild.BuildId;
        var query = new GetExtraBuildArtifactsQuery
        {
            BuildId = SelectedBuild.BuildId
        };
        var artifacts = await Spinner.Load(async () => await UpdatesApi.Get(query));
        Artifacts = artifacts.Items.ToArray();
        // LoadArtifacts runs unawaited from the SelectedBuild setter, so the render that follows
        // the select change can happen before the list arrives. This call re-renders once
        // Artifacts is filled.
        StateHasChanged();
    }

    /// <summary>
    /// The same instance serves as the EditForm model, the payload sent to Create, and the value
    /// returned in the dialog result.
    /// </summary>
    protected readonly CreateCommand Command = new ();

    protected SoftwareBuildArtifactDto? SelectedArtifact
    {
        get { return _selectedArtifact; }
        set
        {
            _selectedArtifact = value;
            if (_selectedArtifact != null)
            {
                Command.ArtifactName = _selectedArtifact.Name;
            }
            else
            {
                // Clearing the artifact resets ArtifactName to empty, so the command never keeps a
                // name from an earlier build.
                Command.ArtifactName = "";
            }
        }
    }

    protected SoftwareBuildDto? SelectedBuild
    {
        get { return _selectedBuild; }
        set
        {
            _selectedBuild = value;
            // A package belongs to one build, so a new build needs its own package chosen.
            SelectedArtifact = null;
            // A property setter cannot await, so the load is started and its task discarded;
            // SelectedBuild already holds the new value when the select re-renders.
            _ = LoadArtifacts();
        }
    }

    protected async Task HandleValidSubmit(EditContext arg)
    {
        // These guards repeat the Disabled rule on the submit button. Without both a build and an
        // artifact, nothing is sent and the dialog stays open.
        if (SelectedBuild == null)
        {
            return;
        }
        if (SelectedArtifact == null)
        {
            return;
        }
        var dto = await Spinner.Load(async () => await UpdatesApi.Create(Command));
        // A null result keeps the dialog open. On success, the dialog result carries Command, not
        // the returned dto.
        if (dto != null)
        {
            this.ModalInstance.Close(DialogResult.Ok(Command));
        }
    }
    
    protected void Cancel() => this.ModalInstance.Cancel();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddAttribute(1, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<EditForm>(2);
            content.AddAttribute(3, "Model", Command);
            content.AddAttribute(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
            content.AddAttribute(5, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                form.OpenComponent<DataAnnotationsValidator>(6);
                form.CloseComponent();
                form.OpenComponent<MudCard>(7);
                form.AddAttribute(8, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<MudCardContent>(9);
                    card.AddAttribute(10, "ChildContent", (RenderFragment)RenderSelects);
                    card.CloseComponent();
                    card.OpenComponent<MudCardActions>(11);
                    card.AddAttribute(12, "ChildContent", (RenderFragment)RenderActions);
                    card.CloseComponent();
                }));
                form.CloseComponent();
            }));
            content.CloseComponent();
        }));
        // The buttons live inside the EditForm rather than in DialogActions, so the Submit button
        // submits the form.
        builder.AddAttribute(13, "DialogActions", (RenderFragment)(actions => { }));
        builder.CloseComponent();
    }

    private void RenderSelects(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudSelect<SoftwareBuildDto>>(0);
        builder.AddAttribute(1, "Label", "Выберите сборку");
        // A build named "r42" shows as "r42 (" followed by its FinishTime from ToCommonFormat and
        // ")". The null branch gives an empty select a blank label.
        builder.AddAttribute(2, "ToStringFunc", new Func<SoftwareBuildDto, string>(b =>
            b != null ? b.BuildName + " (" + ObjectExtensions.ToCommonFormat(b.FinishTime) + ")" : ""));
        builder.AddAttribute(3, "Variant", Variant.Outlined);
        builder.AddAttribute(4, "Value", SelectedBuild);
        builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<SoftwareBuildDto>(this, value => { SelectedBuild = value; }));
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(items =>
        {
            if (Builds != null)
            {
                foreach (var build in Builds)
                {
                    // Every item reuses sequence numbers 7 and 8; with no key set, Blazor matches
                    // the repeated frames by position.
                    items.OpenComponent<MudSelectItem<SoftwareBuildDto>>(7);
                    items.AddAttribute(8, "Value", build);
                    items.CloseComponent();
                }
            }
        }));
        builder.CloseComponent();

        // Once shown, the artifact select stays visible, because clearing the build leaves
        // Artifacts in place.
        if (Artifacts != null)
        {
            builder.OpenComponent<MudSelect<SoftwareBuildArtifactDto>>(9);
            builder.AddAttribute(10, "Label", "Выберите обновление");
            builder.AddAttribute(11, "ToStringFunc", new Func<SoftwareBuildArtifactDto, string>(b =>
                b != null ? $"{b.Id}. {b.Name}" : ""));
            builder.AddAttribute(12, "Variant", Variant.Outlined);
            builder.AddAttribute(13, "Value", SelectedArtifact);
            builder.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<SoftwareBuildArtifactDto>(this, value => { SelectedArtifact = value; }));
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(items =>
            {
                foreach (var artifact in Artifacts)
                {
                    items.OpenComponent<MudSelectItem<SoftwareBuildArtifactDto>>(16);
                    items.AddAttribute(17, "Value", artifact);
                    items.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }
    }

    private void RenderActions(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudButton>(0);
        builder.AddAttribute(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(3, "Отмена")));
        builder.CloseComponent();
        builder.OpenComponent<MudButton>(4);
        builder.AddAttribute(5, "ButtonType", ButtonType.Submit);
        // The button is enabled only when both selections exist, matching the checks in
        // HandleValidSubmit.
        builder.AddAttribute(6, "Disabled", SelectedBuild == null || SelectedArtifact == null);
        builder.AddAttribute(7, "Color", Color.Error);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddContent(9, "Обновить")));
        builder.CloseComponent();
    }
}
