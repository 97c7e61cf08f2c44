/*
 * Opens a MudTextField<T> in a render tree with For, Label, Variant and a two-way Value and
 * ValueChanged binding, so that T is inferred from the bound value's type and the caller never
 * spells it out. The numbered variants _1 to _5 all forward to _0 with their arguments unchanged,
 * so every field built through them renders alike, and a change to _0 changes all of them. The
 * caller supplies every sequence number, and the class holds no state.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace __Blazor.BeldeBex.Client.Pages.Organization.Companies.UpdateCompanyDialog;

/// <summary>
/// The text-field helpers UpdateCompanyDialog's render tree calls, as the Razor compiler writes them
/// for a generic component: each opens a MudTextField of the bound value's type.
/// </summary>
internal static class TypeInference
{
    /// <summary>
    /// seq numbers the component frame and each other *Seq numbers one of its parameters. Blazor's
    /// diff matches frames by these numbers, so a caller must pass the same numbers on every
    /// render, or the field is rebuilt instead of updated.
    /// </summary>
    public static void CreateMudTextField_0<T>(RenderTreeBuilder builder, int seq, int forSeq, Expression<Func<T>> forExpression, int labelSeq, string label, int variantSeq, Variant variant, int valueSeq, T value, int changedSeq, EventCallback<T> valueChanged)
    {
        builder.OpenComponent<MudTextField<T>>(seq);
        // MudBlazor reads For to learn which property the field edits, which it needs to show that
        // property's validation messages from an enclosing form.
        builder.AddComponentParameter(forSeq, "For", forExpression);
        builder.AddComponentParameter(labelSeq, "Label", label);
        builder.AddComponentParameter(variantSeq, "Variant", variant);
        builder.AddComponentParameter(valueSeq, "Value", value);
        builder.AddComponentParameter(changedSeq, "ValueChanged", valueChanged);
        // Closes the frame opened above; without it the frames stay unbalanced and later siblings
        // would nest inside this field.
        builder.CloseComponent();
    }

    /// <summary>
    /// Same as _0, with every argument passed through; _2 to _5 below repeat this.
    /// </summary>
    public static void CreateMudTextField_1<T>(RenderTreeBuilder builder, int seq, int forSeq, Expression<Func<T>> forExpression, int labelSeq, string label, int variantSeq, Variant variant, int valueSeq, T value, int changedSeq, EventCallback<T> valueChanged)
        => CreateMudTextField_0(builder, seq, forSeq, forExpression, labelSeq, label, variantSeq, variant, valueSeq, value, changedSeq, valueChanged);

    public static void CreateMudTextField_2<T>(RenderTreeBuilder builder, int seq, int forSeq, Expression<Func<T>> forExpression, int labelSeq, string label, int variantSeq, Variant variant, int valueSeq, T value, int changedSeq, EventCallback<T> valueChanged)
        => CreateMudTextField_0(builder, seq, forSeq, forExpression, labelSeq, label, variantSeq, variant, valueSeq, value, changedSeq, valueChanged);

    public static void CreateMudTextField_3<T>(RenderTreeBuilder builder, int seq, int forSeq, Expression<Func<T>> forExpression, int labelSeq, string label, int variantSeq, Variant variant, int valueSeq, T value, int changedSeq, EventCallback<T> valueChanged)
        => CreateMudTextField_0(builder, seq, forSeq, forExpression, labelSeq, label, variantSeq, variant, valueSeq, value, changedSeq, valueChanged);

    public static void CreateMudTextField_4<T>(RenderTreeBuilder builder, int seq, int forSeq, Expression<Func<T>> forExpression, int labelSeq, string label, int variantSeq, Variant variant, int valueSeq, T value, int changedSeq, EventCallback<T> valueChanged)
        => CreateMudTextField_0(builder, seq, forSeq, forExpression, labelSeq, label, variantSeq, variant, valueSeq, value, changedSeq, valueChanged);

    public static void CreateMudTextField_5<T>(RenderTreeBuilder builder, int seq, int forSeq, Expression<Func<T>> forExpression, int labelSeq, string label, int variantSeq, Variant variant, int valueSeq, T value, int changedSeq, EventCallback<T> valueChanged)
        => CreateMudTextField_0(builder, seq, forSeq, forExpression, labelSeq, label, variantSeq, variant, valueSeq, value, changedSeq, valueChanged);
}
