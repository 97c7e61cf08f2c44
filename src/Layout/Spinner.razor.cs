/*
 * Renders the overlay markup holding a spinner only while IsVisible, inherited from
 * SpinnerComponentModel, is true. Otherwise it renders nothing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BeldeBex.Client.Layout
{
    public class Spinner : SpinnerComponentModel
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (IsVisible)
                __builder.AddMarkupContent(0, "<div class=\"spinner-overlay\" b-8u80higkyi><div class=\"spinner-container\" b-8u80higkyi><div class=\"spinner-border\" role=\"status\" b-8u80higkyi></div></div></div>");
        }

    }
}
