/*
 * Telegram mini-app page that lets a user check a wash post's balance and then start a wash. On
 * init it reads Telegram's launch data through JS interop and parses the user object from it;
 * until that succeeds, nothing renders. BuildRenderTree draws one of three hand-built views
 * according to State. The button handlers call the mini-app API through the spinner and advance
 * State from post-code entry to the balance view with a start button, then to the result, and Back
 * returns to entry.
 */
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using BeldeBex.Client.Components;
using BeldeBex.Client.Models;
using BeldeBex.Client.Models.Telegram;
using BeldeBex.Client.Services;
using BeldeBex.Client.Services.Bl;
using BeldeBex.Common.CQRS.Telegram;

namespace BeldeBex.Client.Pages.Telegram;

[Route("/Telegram/MainPage")]
public class TmMainPage : ComponentBase
{
    /// <summary>
    /// Added as a bare attribute to the divs built here, so that this component's scoped CSS rules
    /// for tm-post-input and tm-refill-post match them.
    /// </summary>
    private const string CssScope = "b-lyb6khfjhn";

    [Inject]
    private ISpinnerService Spinner { get; set; }

    [Inject]
    private ITelegramMiniAppApi TelegramMiniApp { get; set; }

    [Inject]
    private IJSRuntime JsRuntime { get; set; }

    /// <summary>
    /// Chooses the view BuildRenderTree draws; only the three click handlers change it.
    /// </summary>
    protected TmBotState State { get; set; }
    protected int? PostCodeInput { get; set; }
    protected BotInitData InitData { get; set; }
    protected CheckBalanceCommandResult? CheckBalanceResult { get; set; }
    protected StartWashCommandResult? StartWashResult { get; set; }

    private async Task OnCheckBalanceClick()
    {
        // Same condition that disables the button, checked again in case the handler runs with no
        // code entered.
        if(InitData == null || PostCodeInput is null or <= 0)
            return;

        CheckBalanceCommand command = new CheckBalanceCommand()
        {
            TelegramChatId = InitData.Id,
            PostCode = PostCodeInput.Value.ToString("D4"),
        };
        
        CheckBalanceResult = await Spinner.Load(async () => await TelegramMiniApp.CheckBalance(command));
        
        // A null result leaves State unchanged, so the user stays on the code entry view.
        if(CheckBalanceResult == null) 
            return;

        State = TmBotState.WaitRefillAccept;
    }

    private async Task OnRefillClick()
    {
        // The balance result supplies the SessionId that links the wash start to the checked post.
        if(CheckBalanceResult==null) 
            return;

        StartWashCommand command = new StartWashCommand()
        {
            SessionId = CheckBalanceResult.SessionId
        };

        StartWashResult = await Spinner.Load(async () => await TelegramMiniApp.StartWash(command));

        // A null result keeps the user on the balance view, so the start can be tried again.
        if(StartWashResult == null)
            return;

        State = TmBotState.SuccessRefill;
        // Not awaited, so the handler returns and the success view renders before the app closes
        // one second later; a failed start stays open for the Back button.
        if(StartWashResult?.IsSuccess==true)
            Task.Run(async () =>
            {
                await Task.Delay(1000);
                
                await JsRuntime.InvokeAsync<string>("window.Telegram.WebApp.close");
            });
    }

    private void OnBackClick()
    {
        State = TmBotState.WaitPostCode;
    }

    protected override async Task OnInitializedAsync()
    {
        try
        {
            // tmGetInitData is a page-side JS function that returns Telegram's launch data as a
            // URL-encoded query string.
            var initDataQuery = await JsRuntime.InvokeAsync<string>("tmGetInitData");
            await JsRuntime.InvokeAsync<string>("window.Telegram.WebApp.ready");
            
            Console.WriteLine("InitData " + initDataQuery);
            
            // Decoding turns the encoded user value into plain JSON text that the regex can find.
            var initData = HttpUtility.UrlDecode(initDataQuery);
            Console.WriteLine("User " + initData);

            // Matches up to the first closing brace, so only a flat user object without nested
            // braces is captured whole.
            var regex = new Regex(@"user=\{[^}]*\}");
            
            Match match = regex.Match(initData);

            if (match.Success)
            {
                // Stripping the prefix leaves just the JSON object, e.g. user={"id":1} becomes
                // {"id":1}.
                InitData = JsonSerializer.Deserialize<BotInitData>(match.Value.Replace("user=", ""));

                await JsRuntime.InvokeAsync<string>("window.Telegram.WebApp.expand");                   
            }
            
        }
        catch (Exception e)
        {
            // Any interop or parse failure is only logged; InitData then stays null and the page
            // renders nothing.
            Console.WriteLine(e);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (InitData == null)
            return;

        switch (State)
        {
            case TmBotState.WaitPostCode:
                BuildPostCodeView(builder);
                break;
            case TmBotState.WaitRefillAccept:
                // A missing result draws nothing rather than dereferencing null in the view.
                if (CheckBalanceResult != null)
                    BuildBalanceView(builder);
                break;
            case TmBotState.SuccessRefill:
                if (StartWashResult != null)
                    BuildRefillResultView(builder);
                break;
        }
    }

    private void BuildPostCodeView(RenderTreeBuilder builder)
    {
        // Falls back to UserName only when FirstName is exactly the empty string.
        var name = InitData.FirstName != string.Empty ? InitData.FirstName : InitData.UserName;

        // Each AddText and AddButton call opens its own region, so the numbers used inside them
        // restart at 0 without clashing with this method's sequence numbers.
        AddText(builder, 0, Typo.h5, "text-align: center", b =>
        {
            b.AddContent(0, "Добро пожаловать, ");
            b.AddContent(1, name);
            b.AddContent(2, "!");
        });

        builder.OpenComponent<MudDivider>(1);
        builder.AddComponentParameter(2, "DividerType", DividerType.FullWidth);
        builder.CloseComponent();

        builder.OpenComponent<MudSpacer>(3);
        builder.CloseComponent();

        AddText(builder, 4, Typo.h6, "text-align: center", b => b.AddContent(0, "Введите код поста."));

        builder.OpenComponent<MudSpacer>(5);
        builder.CloseComponent();

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "tm-post-input");
        builder.AddAttribute(8, CssScope);
        builder.OpenComponent<CodeInput>(9);
        builder.AddComponentParameter(10, "Value", PostCodeInput);
        // Creating the callback with this re-renders the page after each change, which updates the
        // button's disabled state.
        builder.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => PostCodeInput = value));
        builder.CloseComponent();
        builder.CloseElement();

        // Disabled while the code is empty or not positive, matching the guard in
        // OnCheckBalanceClick.
        AddButton(builder, 12, EventCallback.Factory.Create<MouseEventArgs>(this, OnCheckBalanceClick),
            PostCodeInput is null or <= 0, "Проверить баланс");
    }

    private void BuildBalanceView(RenderTreeBuilder builder)
    {
        // BuildRenderTree calls this only after checking that CheckBalanceResult is non-null.
        var result = CheckBalanceResult!;

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", "text-align: center");
        builder.AddAttribute(2, CssScope);
        AddText(builder, 3, Typo.h5, null, b => b.AddContent(0, result.CarWashName));
        AddText(builder, 4, Typo.h5, null, b =>
        {
            b.AddContent(0, "Пост ");
            b.AddContent(1, result.PostName);
        });
        AddText(builder, 5, null, null, b => b.AddContent(0, result.CarWashAddress));
        builder.CloseElement();

        builder.OpenComponent<MudDivider>(6);
        builder.AddComponentParameter(7, "DividerType", DividerType.FullWidth);
        builder.CloseComponent();

        AddText(builder, 8, Typo.h4, null, b =>
        {
            b.AddContent(0, "Ваш баланс: ");
            // Math.Round with zero digits rounds halves to even, e.g. 12.5 shows 12 and 13.5 shows
            // 14.
            b.AddContent(1, Math.Round(result.BalanceRub, 0));
            b.AddContent(2, "₽");
        });
        AddText(builder, 9, Typo.h4, null, b =>
        {
            b.AddContent(0, "Бонусы : ");
            b.AddContent(1, Math.Round(result.Bonuses, 0));
            b.AddContent(2, "₽");
        });
        AddText(builder, 10, Typo.h4, null, b =>
        {
            b.AddContent(0, "Скидка : ");
            b.AddContent(1, result.Discount);
            b.AddContent(2, "%");
        });

        // Passing null omits the Disabled parameter, so the button keeps MudButton's default.
        AddButton(builder, 11, EventCallback.Factory.Create<MouseEventArgs>(this, OnRefillClick), null, "Начать мойку");
    }

    private void BuildRefillResultView(RenderTreeBuilder builder)
    {
        var result = StartWashResult!;

        // On success, only the instructions are shown; there is no button because OnRefillClick
        // closes the app shortly after.
        if (result.IsSuccess)
        {
            AddText(builder, 0, Typo.h5, null, b => b.AddContent(0, "Успешно!"));
            AddText(builder, 1, Typo.h5, null, b => b.AddContent(0, "Выберите режим на экране терминала"));
            return;
        }

        // Sequence numbers 2 to 5 differ from the success branch's 0 and 1, so the diff sees the
        // two branches as different content.
        AddText(builder, 2, Typo.h5, null, b => b.AddContent(0, "Ошибка"));
        AddText(builder, 3, null, null, b => b.AddContent(0, result.Error));
        AddText(builder, 4, null, null, b => b.AddContent(0, "Проверьте номер поста и попробуйте еще раз"));

        // Back sets State to WaitPostCode but keeps PostCodeInput, so the code entered earlier is
        // still filled in.
        AddButton(builder, 5, EventCallback.Factory.Create<MouseEventArgs>(this, OnBackClick), null, "Назад");
    }

    /// <summary>
    /// Adds a MudText in its own region; Typo and Style are set only when given, so otherwise
    /// MudText's defaults apply.
    /// </summary>
    private static void AddText(RenderTreeBuilder builder, int sequence, Typo? typo, string? style, RenderFragment content)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudText>(0);
        if (typo.HasValue)
            builder.AddComponentParameter(1, "Typo", typo.Value);
        if (style != null)
            builder.AddComponentParameter(2, "Style", style);
        builder.AddComponentParameter(3, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Wraps a filled MudButton in a styled div inside its own region; Disabled is set only when a
    /// value is given.
    /// </summary>
    private static void AddButton(RenderTreeBuilder builder, int sequence, EventCallback<MouseEventArgs> onClick, bool? disabled, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "tm-refill-post");
        builder.AddAttribute(2, CssScope);
        builder.OpenComponent<MudButton>(3);
        builder.AddComponentParameter(4, "OnClick", onClick);
        if (disabled.HasValue)
            builder.AddComponentParameter(5, "Disabled", disabled.Value);
        builder.AddComponentParameter(6, "Variant", Variant.Filled);
        builder.AddComponentParameter(7, "Style", "font-size: 30px");
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(b => b.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
