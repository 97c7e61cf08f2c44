using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace BeldeBex.Client.Pages.Loyalty.DailyBonusePrograms;

/// <summary>
/// The dialog's layout is built here, while Command, HandleValidSubmit and Cancel come from
/// AddDailyBonuseProgramDialogModel. Any rename there must be mirrored in these bindings.
/// </summary>
public class AddDailyBonuseProgramDialog : AddDailyBonuseProgramDialogModel
{
    protected override void BuildRenderTree(
        Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // The whole form is placed in DialogContent, so the dialog's content area holds both the
        // fields and the buttons.
        __builder.OpenComponent<global::MudBlazor.MudDialog>(0);
        __builder.AddAttribute(1, "DialogContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(2);
            // Command is the object that is validated and submitted. Replacing the Command
            // instance gives the form a new model, which loses the current validation state.
            __builder2.AddComponentParameter(3, "Model", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<object>((global::System.Object)(
                Command)));
            // HandleValidSubmit runs only after validation of Command succeeds. A submit with
            // errors shows messages and never reaches it.
            __builder2.AddComponentParameter(4, "OnValidSubmit", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Forms.EditContext>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Forms.EditContext>((object)this, new global::System.Func<global::Microsoft.AspNetCore.Components.Forms.EditContext, global::System.Threading.Tasks.Task>(HandleValidSubmit))));
            __builder2.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => __builder3 =>
            {
                // The validator must sit inside the EditForm's child content to pick up its
                // EditContext. Without it, data-annotation rules on Command's type are not
                // checked, and every submit counts as valid.
                __builder3.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.DataAnnotationsValidator>(6);
                // The numbers 28 to 40 belong to this conditional block and appear or disappear
                // together. Each sequence number must stay a unique literal in source order. If
                // they are computed or reused, the renderer's diff can match the wrong frames when
                // the switch flips.
                __builder3.CloseComponent();
                // Whitespace markup between components only keeps the layout spacing. It must keep
                // its own sequence number like any other frame.
                __builder3.AddMarkupContent(7, "\n            ");
                __builder3.OpenComponent<global::MudBlazor.MudCard>(8);
                __builder3.AddAttribute(9, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder4 =>
                {
                    __builder4.OpenComponent<global::MudBlazor.MudCardContent>(10);
                    __builder4.AddAttribute(11, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder5 =>
                    {
                        __builder5.OpenComponent<global::MudBlazor.MudNumericField<decimal>>(12);
                        // Min zero stops the field's own controls from going below 0. The rule is
                        // enforced by the field, not by Command.
                        __builder5.AddComponentParameter(13, "Min", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<decimal>((global::System.Decimal)(decimal.Zero)));
                        __builder5.AddComponentParameter(14, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((global::System.String)(
                            "Порог, ₽")));
                        __builder5.AddComponentParameter(15, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<decimal>((global::System.Decimal)(
                            Command.Threshold)));
                        // Each change writes the new value straight back to Command. The callback
                        // is created with this component as receiver, so the dialog re-renders
                        // after every edit.
                        __builder5.AddComponentParameter(16, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<decimal>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Decimal>((object)this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback((object)this, __value =>
                            Command.Threshold = __value, Command.Threshold))));
                        __builder5.CloseComponent();
                        __builder5.AddMarkupContent(17, "\n                    ");
                        __builder5.OpenComponent<global::MudBlazor.MudNumericField<decimal>>(18);
                        // The bonus has the same zero floor as the threshold. A threshold of 0
                        // with a bonus of 0 is still accepted by this field.
                        __builder5.AddComponentParameter(19, "Min", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<decimal>((global::System.Decimal)(decimal.Zero)));
                        __builder5.AddComponentParameter(20, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((global::System.String)(
                            "Бонус, ₽")));
                        __builder5.AddComponentParameter(21, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<decimal>((global::System.Decimal)(
                            Command.Sum)));
                        __builder5.AddComponentParameter(22, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<decimal>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Decimal>((object)this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback((object)this, __value =>
                            Command.Sum = __value, Command.Sum))));
                        __builder5.CloseComponent();
                        __builder5.AddMarkupContent(23, "\n                    ");
                        __builder5.OpenComponent<global::MudBlazor.MudSwitch<bool>>(24);
                        __builder5.AddComponentParameter(25, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((global::System.String)(
                            "Круглосуточно")));
                        __builder5.AddComponentParameter(26, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((global::System.Boolean)(
                            Command.IsAroundTheClock)));
                        // Writing IsAroundTheClock here re-renders the card. That re-render adds
                        // or removes the time pickers below.
                        __builder5.AddComponentParameter(27, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<bool>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Boolean>((object)this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback((object)this, __value =>
                            Command.IsAroundTheClock = __value, Command.IsAroundTheClock))));
                        __builder5.CloseComponent();

                        // The two time pickers are rendered only while the around-the-clock switch
                        // is off. Turning the switch on hides them but does not clear Command.From
                        // or Command.To, so the earlier times are still on Command when it is
                        // submitted. They reappear unchanged if the switch is turned off again.
                        if (!Command.IsAroundTheClock)
                        {
                            __builder5.OpenComponent<global::MudBlazor.MudTimePicker>(28);
                            // The For expression tells the picker which Command member it edits.
                            // Validation messages for From are then attached to this field.
                            __builder5.AddComponentParameter(29, "For", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Linq.Expressions.Expression<global::System.Func<System.Nullable<global::System.TimeSpan>>>>(() =>
                                Command.From));
                            __builder5.AddComponentParameter(30, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((global::System.String)(
                                "Начало")));
                            __builder5.AddComponentParameter(31, "Variant", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>((global::MudBlazor.Variant)(
                                Variant.Outlined)));
                            __builder5.AddComponentParameter(32, "Time", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::System.TimeSpan>>((global::System.Nullable<global::System.TimeSpan>)(
                                Command.From)));
                            __builder5.AddComponentParameter(33, "TimeChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::System.Nullable<global::System.TimeSpan>>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Nullable<global::System.TimeSpan>>((object)this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback((object)this, __value =>
                                Command.From = __value, Command.From))));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(34, "\n                        ");
                            __builder5.OpenComponent<global::MudBlazor.MudTimePicker>(35);
                            // Same binding as above, for To. The shown code sets no ordering rule
                            // between From and To, so an end time earlier than the start is not
                            // blocked here.
                            __builder5.AddComponentParameter(36, "For", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Linq.Expressions.Expression<global::System.Func<System.Nullable<global::System.TimeSpan>>>>(() =>
                                Command.To));
                            __builder5.AddComponentParameter(37, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((global::System.String)(
                                "Конец")));
                            __builder5.AddComponentParameter(38, "Variant", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Variant>((global::MudBlazor.Variant)(
                                Variant.Outlined)));
                            __builder5.AddComponentParameter(39, "Time", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Nullable<global::System.TimeSpan>>((global::System.Nullable<global::System.TimeSpan>)(
                                Command.To)));
                            __builder5.AddComponentParameter(40, "TimeChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::System.Nullable<global::System.TimeSpan>>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Nullable<global::System.TimeSpan>>((object)this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback((object)this, __value =>
                                Command.To = __value, Command.To))));
                            __builder5.CloseComponent();
                        }

                        // The validity length is a whole number of days with a floor of 0. Zero is
                        // allowed by the field; any stricter rule would have to come from
                        // Command's annotations.
                        __builder5.OpenComponent<global::MudBlazor.MudNumericField<int>>(41);
                        __builder5.AddComponentParameter(42, "Min", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>((global::System.Int32)(
                            0)));
                        __builder5.AddComponentParameter(43, "Label", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((global::System.String)(
                            "Действителен, дней")));
                        __builder5.AddComponentParameter(44, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>((global::System.Int32)(
                            Command.ValidDays)));
                        __builder5.AddComponentParameter(45, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<int>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Int32>((object)this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback((object)this, __value =>
                            Command.ValidDays = __value, Command.ValidDays))));
                        __builder5.CloseComponent();
                    }
                    ));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(46, "\n\n                ");
                    __builder4.OpenComponent<global::MudBlazor.MudCardActions>(47);
                    __builder4.AddAttribute(48, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder5 =>
                    {
                        // This button keeps MudButton's default non-submit type. Pressing it calls
                        // Cancel without validating or submitting Command.
                        __builder5.OpenComponent<global::MudBlazor.MudButton>(49);
                        // Cancel is wrapped as a parameterless Action, so the mouse event
                        // arguments are discarded.
                        __builder5.AddComponentParameter(50, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>((object)this, new global::System.Action(Cancel))));
                        __builder5.AddAttribute(51, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder6 =>
                        {
                            __builder6.AddMarkupContent(52, "Отмена");
                        }
                        ));
                        __builder5.CloseComponent();
                        __builder5.AddMarkupContent(53, "\n                    ");
                        __builder5.OpenComponent<global::MudBlazor.MudButton>(54);
                        // As a submit button inside the form, this triggers validation and then
                        // OnValidSubmit. Changing it to a plain button would stop the form from
                        // submitting.
                        __builder5.AddComponentParameter(55, "ButtonType", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.ButtonType>((global::MudBlazor.ButtonType)(
                            ButtonType.Submit)));
                        __builder5.AddComponentParameter(56, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::MudBlazor.Color>((global::MudBlazor.Color)(
                            MudBlazor.Color.Error)));
                        __builder5.AddAttribute(57, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder6 =>
                        {
                            __builder6.AddMarkupContent(58, "Добавить");
                        }
                        ));
                        __builder5.CloseComponent();
                    }
                    ));
                    __builder4.CloseComponent();
                }
                ));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        // DialogActions is left empty on purpose. The buttons live in MudCardActions inside the
        // EditForm because a submit button placed in DialogActions would sit outside the form and
        // could not submit it.
        __builder.AddAttribute(59, "DialogActions", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
        {
        }
        ));
        __builder.CloseComponent();
    }
}
