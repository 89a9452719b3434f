namespace Torvovex.Components;

/// <summary>
/// The heading of a group of settings cells.
/// </summary>
public class SettingsSection : Label
{
    public SettingsSection()
    {
        FontAttributes = FontAttributes.Bold;
        FontSize = 14;
        Margin = new Thickness(16, 16, 16, 4);
    }
}
