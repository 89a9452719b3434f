/*
 * Extends the MAUI Entry with bindable properties whose change callbacks write their values onto
 * the Entry's own Placeholder, FontAttributes and HorizontalTextAlignment. It also turns gaining
 * focus into a Clicked event.
 */
namespace Torvovex.Components;

/// <summary>
/// A text entry with a label (shown as placeholder), a unit after the text and bold text for
/// fixed values. Clicked is raised when the entry is tapped, that is when it gets the focus.
/// </summary>
public class MaterialEntry : Entry
{
    /// <summary>
    /// The link runs one way: setting Label updates Placeholder, but setting Placeholder directly
    /// leaves Label as it was. Setting Label back to null clears the placeholder.
    /// </summary>
    public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(MaterialEntry),
        propertyChanged: (bindable, _, value) => ((MaterialEntry)bindable).Placeholder = value as string);
    public static readonly BindableProperty SuffixTextProperty = BindableProperty.Create(nameof(SuffixText), typeof(string), typeof(MaterialEntry));
    public static readonly BindableProperty ShowKeyboardProperty = BindableProperty.Create(nameof(ShowKeyboard), typeof(bool), typeof(MaterialEntry), true);
    /// <summary>
    /// The callback runs only when the value changes, so the default false leaves FontAttributes
    /// untouched. It assigns rather than combines, so going from true to false also drops any
    /// Italic set elsewhere.
    /// </summary>
    public static readonly BindableProperty IsBoldProperty = BindableProperty.Create(nameof(IsBold), typeof(bool), typeof(MaterialEntry), false,
        propertyChanged: (bindable, _, value) => ((MaterialEntry)bindable).FontAttributes = value is true ? FontAttributes.Bold : FontAttributes.None);
    /// <summary>
    /// Like IsBold, this runs only on a change. Leaving TextAlignment at Start keeps the Entry's
    /// own HorizontalTextAlignment.
    /// </summary>
    public static readonly BindableProperty TextAlignmentProperty = BindableProperty.Create(nameof(TextAlignment), typeof(TextAlignment), typeof(MaterialEntry), TextAlignment.Start,
        propertyChanged: (bindable, _, value) => ((MaterialEntry)bindable).HorizontalTextAlignment = (TextAlignment)value);

    public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
    public string SuffixText { get => (string)GetValue(SuffixTextProperty); set => SetValue(SuffixTextProperty, value); }
    public bool ShowKeyboard { get => (bool)GetValue(ShowKeyboardProperty); set => SetValue(ShowKeyboardProperty, value); }
    public bool IsBold { get => (bool)GetValue(IsBoldProperty); set => SetValue(IsBoldProperty, value); }
    public TextAlignment TextAlignment { get => (TextAlignment)GetValue(TextAlignmentProperty); set => SetValue(TextAlignmentProperty, value); }

    public event EventHandler? Clicked;

    public MaterialEntry()
    {
        // Focused fires only when focus is gained, so tapping an entry that already has focus
        // raises no Clicked. The sender passed on is always this entry.
        Focused += (sender, e) => Clicked?.Invoke(this, e);
    }
}
