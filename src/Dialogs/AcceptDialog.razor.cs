/*
 * Renders a confirmation dialog inside a MudBlazor dialog. It shows the Message text, then a
 * button group with a cancel button and a filled, error-coloured confirm button pushed to the
 * right by ml-auto. The dialog instance arrives as a cascading parameter from the enclosing
 * dialog, and each button handler ends the dialog through it. A caller awaiting the dialog result
 * therefore gets either a cancellation or an Ok result carrying true.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace BeldeBex.Client.Dialogs;

public class AcceptDialog : ComponentBase
{
  /// <summary>
  /// The tree is built by hand. The integer given to each builder call is a sequence number that
  /// Blazor's diffing uses to match frames between renders, so each one must stay constant and
  /// unique within this method and never be computed at run time.
  /// </summary>
  protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
  {
    __builder.OpenComponent<global::MudBlazor.MudDialog>(0);
    __builder.AddAttribute(1, "DialogContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
        __builder2.OpenElement(2, "div");
        __builder2.AddContent(3, Message);
        __builder2.CloseElement();
        __builder2.AddMarkupContent(4, "\n        ");
        __builder2.OpenComponent<global::MudBlazor.MudButtonGroup>(5);
        __builder2.AddAttribute(6, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
            __builder3.OpenComponent<global::MudBlazor.MudButton>(7);
            __builder3.AddComponentParameter(8, "OnClick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Cancel));
            __builder3.AddAttribute(9, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                __builder4.AddMarkupContent(10, "Отмена");
            }
            ));
            __builder3.CloseComponent();
            __builder3.AddMarkupContent(11, "\n            ");
            __builder3.OpenComponent<global::MudBlazor.MudButton>(12);
            __builder3.AddComponentParameter(13, "OnClick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ConfirmClick));
            __builder3.AddComponentParameter(14, "Variant", global::MudBlazor.Variant.Filled);
            __builder3.AddComponentParameter(15, "Color", global::MudBlazor.Color.Error);
            __builder3.AddComponentParameter(16, "Class", "ml-auto");
            __builder3.AddAttribute(17, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                __builder4.OpenComponent<global::MudBlazor.MudText>(18);
                __builder4.AddAttribute(19, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                    __builder5.AddMarkupContent(20, "Да");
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
    __builder.CloseComponent();
  }
  /// <summary>
  /// Cascaded from the enclosing MudDialog. The = null! initializer only quiets the nullable
  /// warning, and both handlers dereference this without a check.
  /// </summary>
  [CascadingParameter] MudDialogInstance ModalInstance { get; set; } = null!;
  [Parameter]          public string     Message       { get; set; } = null!;
  [Parameter]          public long       Id            { get; set; }
  
  private void Cancel()
  {
    ModalInstance.Cancel();
  }
  
  private void ConfirmClick()
  {
    ModalInstance.Close(DialogResult.Ok(true));
  }
}
