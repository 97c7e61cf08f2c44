/*
 * Renders a dialog whose form edits the inherited Command object and hands a submission to
 * HandleValidSubmit only after data-annotation validation passes. Each input reads its value from
 * Command at render time and writes edits back through a ValueChanged callback, so Command holds
 * all form state between renders. The start and end time pickers appear only while
 * Command.IsAroundTheClock is false, and that check is made anew on every render. Cancel, Command
 * and HandleValidSubmit come from the base class.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace BeldeBex.Client.Pages.Loyalty.DailyBonusePrograms;

public class AddDailyBonuseProgramDialog : AddDailyBonuseProgramDialogModel
{
    /// <summary>
    /// Each ChildContent is a nested RenderFragment lambda, so the tree is built depth-first. The
    /// integer passed to every builder call is a sequence number that Blazor's diffing uses to
    /// match nodes between renders, so each call site keeps its own constant value.
    /// </summary>
    protected override void BuildRenderTree(
        Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::MudBlazor.MudDialog>(0);
        __builder.AddAttribute(1, "DialogContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
        {
            __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.EditForm>(2);
            // EditForm builds an EditContext around Command. Every field below edits that same
            // instance, so validation sees the values just typed.
            __builder2.AddComponentParameter(3, "Model", Command);
            // OnValidSubmit runs HandleValidSubmit only when validation of the EditContext
            // succeeds. An invalid submit shows the messages and skips the handler.
            __builder2.AddComponentParameter(4, "OnValidSubmit", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Forms.EditContext>(this, HandleValidSubmit));
            __builder2.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => __builder3 =>
            {
                // Attaches attribute-based validation from Command's properties to the
                // EditContext. Without it, nothing would report errors on submit.
                __builder3.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.DataAnnotationsValidator>(6);
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(7, "\n            ");
                __builder3.OpenComponent<global::MudBlazor.MudCard>(8);
                __builder3.AddAttribute(9, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder4 =>
                {
                    __builder4.OpenComponent<global::MudBlazor.MudCardContent>(10);
                    __builder4.AddAttribute(11, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder5 =>
                    {
                        __builder5.OpenComponent<global::MudBlazor.MudNumericField<decimal>>(12);
                        // A Min of zero keeps the threshold field from accepting negative amounts.
                        __builder5.AddComponentParameter(13, "Min", decimal.Zero);
                        __builder5.AddComponentParameter(14, "Label", "Порог, ₽");
                        __builder5.AddComponentParameter(15, "Value", Command.Threshold);
                        // This is the two-way binding pattern used by every input here. Value is
                        // read from Command during the render, and the callback stores the new
                        // value. Because this component is passed as the receiver, the callback is
                        // dispatched through this component, which triggers its re-render.
                        __builder5.AddComponentParameter(16, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Decimal>(this, __value =>
                            Command.Threshold = __value));
                        __builder5.CloseComponent();
                        __builder5.AddMarkupContent(17, "\n                    ");
                        __builder5.OpenComponent<global::MudBlazor.MudNumericField<decimal>>(18);
                        __builder5.AddComponentParameter(19, "Min", decimal.Zero);
                        __builder5.AddComponentParameter(20, "Label", "Бонус, ₽");
                        __builder5.AddComponentParameter(21, "Value", Command.Sum);
                        __builder5.AddComponentParameter(22, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Decimal>(this, __value =>
                            Command.Sum = __value));
                        __builder5.CloseComponent();
                        __builder5.AddMarkupContent(23, "\n                    ");
                        __builder5.OpenComponent<global::MudBlazor.MudSwitch<bool>>(24);
                        __builder5.AddComponentParameter(25, "Label", "Круглосуточно");
                        __builder5.AddComponentParameter(26, "Value", Command.IsAroundTheClock);
                        // Flipping the switch stores the flag and re-renders the form. That
                        // re-render is what shows or hides the time pickers below.
                        __builder5.AddComponentParameter(27, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Boolean>(this, __value =>
                            Command.IsAroundTheClock = __value));
                        __builder5.CloseComponent();

                        // When the switch is on, both pickers are left out of the tree. Nothing
                        // here clears From or To, so values entered earlier stay on Command.
                        if (!Command.IsAroundTheClock)
                        {
                            __builder5.OpenComponent<global::MudBlazor.MudTimePicker>(28);
                            // The For expression ties the picker to Command.From in the
                            // EditContext. Validation messages for that property then appear under
                            // this picker.
                            __builder5.AddComponentParameter(29, "For", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Linq.Expressions.Expression<global::System.Func<System.Nullable<global::System.TimeSpan>>>>(() =>
                                Command.From));
                            __builder5.AddComponentParameter(30, "Label", "Начало");
                            __builder5.AddComponentParameter(31, "Variant", Variant.Outlined);
                            // Time is a nullable TimeSpan, so an empty picker yields null rather
                            // than midnight.
                            __builder5.AddComponentParameter(32, "Time", Command.From);
                            __builder5.AddComponentParameter(33, "TimeChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Nullable<global::System.TimeSpan>>(this, __value =>
                                Command.From = __value));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(34, "\n                        ");
                            __builder5.OpenComponent<global::MudBlazor.MudTimePicker>(35);
                            __builder5.AddComponentParameter(36, "For", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Linq.Expressions.Expression<global::System.Func<System.Nullable<global::System.TimeSpan>>>>(() =>
                                Command.To));
                            __builder5.AddComponentParameter(37, "Label", "Конец");
                            __builder5.AddComponentParameter(38, "Variant", Variant.Outlined);
                            __builder5.AddComponentParameter(39, "Time", Command.To);
                            __builder5.AddComponentParameter(40, "TimeChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Nullable<global::System.TimeSpan>>(this, __value =>
                                Command.To = __value));
                            __builder5.CloseComponent();
                        }

                        // Numbering resumes at 41 after the conditional block. Whether or not the
                        // pickers were emitted, the diff still recognises this field as the same
                        // node.
                        __builder5.OpenComponent<global::MudBlazor.MudNumericField<int>>(41);
                        // A minimum of 0 permits a validity of zero days but no negative count.
                        __builder5.AddComponentParameter(42, "Min", 0);
                        __builder5.AddComponentParameter(43, "Label", "Действителен, дней");
                        __builder5.AddComponentParameter(44, "Value", Command.ValidDays);
                        __builder5.AddComponentParameter(45, "ValueChanged", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Int32>(this, __value =>
                            Command.ValidDays = __value));
                        __builder5.CloseComponent();
                    }
                    ));
                    __builder4.CloseComponent();
                    __builder4.AddMarkupContent(46, "\n\n                ");
                    __builder4.OpenComponent<global::MudBlazor.MudCardActions>(47);
                    __builder4.AddAttribute(48, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder5 =>
                    {
                        __builder5.OpenComponent<global::MudBlazor.MudButton>(49);
                        // This is a plain click button, not a submit button. Cancel therefore runs
                        // without triggering form validation.
                        __builder5.AddComponentParameter(50, "OnClick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Cancel));
                        __builder5.AddAttribute(51, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder6 =>
                        {
                            __builder6.AddMarkupContent(52, "Отмена");
                        }
                        ));
                        __builder5.CloseComponent();
                        __builder5.AddMarkupContent(53, "\n                    ");
                        __builder5.OpenComponent<global::MudBlazor.MudButton>(54);
                        // Submit type makes this button submit the surrounding EditForm.
                        // Validation runs first, then HandleValidSubmit if the values pass.
                        __builder5.AddComponentParameter(55, "ButtonType", ButtonType.Submit);
                        __builder5.AddComponentParameter(56, "Color", MudBlazor.Color.Error);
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
        // DialogActions is left empty because both buttons are rendered inside the card within
        // DialogContent. There they sit inside the EditForm, which the submit button needs in
        // order to submit that form.
        __builder.AddAttribute(59, "DialogActions", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
        {
        }
        ));
        __builder.CloseComponent();
    }
}
