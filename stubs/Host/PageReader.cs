// Stand-in for the Windows platform host: reads a page as a user sees it (the visible elements with their
// texts, the rows of lists realised from their item templates) and finds elements by text.
using System.Collections;
using System.Globalization;
using System.Runtime.CompilerServices;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Torvovex.Host;

static class PageReader
{
    /// <summary>An element as shown: its printed line (null for parts of a row) and the names it answers to.</summary>
    public sealed record Node(Element Element, string? Line, List<string> Names);

    static readonly ConditionalWeakTable<Element, Dictionary<object, View>> rows = new();

    public static bool Matches(string? name, string text) =>
        !string.IsNullOrEmpty(name) && (string.Equals(name.Trim(), text, StringComparison.OrdinalIgnoreCase)
            || string.Equals(Path.GetFileNameWithoutExtension(name), text, StringComparison.OrdinalIgnoreCase) && name.EndsWith(".png"));

    static object? Get(object o, string property) =>
        o.GetType().GetProperties().Where(p => p.Name == property && p.GetIndexParameters().Length == 0)
            .OrderBy(p => Depth(p.DeclaringType!)).LastOrDefault()?.GetValue(o);

    static int Depth(Type t) => t.BaseType == null ? 0 : 1 + Depth(t.BaseType);

    static string? Text(object o, string property) => Get(o, property)?.ToString();

    static string? File(ImageSource? source) => (source as FileImageSource)?.File;

    static List<string> Names(params string?[] names) => names.Where(n => !string.IsNullOrEmpty(n)).Select(n => n!).ToList();

    public static IEnumerable<Node> Toolbar(Page page) => page.ToolbarItems.Select(t =>
        new Node(t, "[" + (t.Text ?? File(t.IconImageSource) ?? t.AutomationId) + "]", Names(t.Text, t.AutomationId, File(t.IconImageSource))));

    public static List<Node> Read(Page page)
    {
        var nodes = new List<Node>();
        foreach (var child in Children(page)) Walk(child, nodes);
        return nodes;
    }

    static IEnumerable<Element> Children(Element e) =>
        (e as IVisualTreeElement)?.GetVisualChildren().OfType<Element>() ?? [];

    static void Walk(Element e, List<Node> nodes)
    {
        if (e is VisualElement { IsVisible: false }) return;
        string type = e.GetType().FullName!;
        switch (e)
        {
            case View when type == "Torvovex.Components.MenuItem":
                nodes.Add(new(e, $"[{Text(e, "Text")}]", Names(Text(e, "Text"), e.AutomationId, Text(e, "Source"))));
                return;
            case View when type == "Torvovex.Components.SettingsCell":
                string? detail = Text(e, "Detail");
                nodes.Add(new(e, $"[{Text(e, "Text")}]" + (string.IsNullOrEmpty(detail) ? "" : " " + detail), Names(Text(e, "Text"), e.AutomationId)));
                return;
            case View when type == "Torvovex.Components.ItemPicker":
                var selected = Get(e, "SelectedItem") ?? (Get(e, "ItemsSource") as IEnumerable)?.Cast<object>()
                    .ElementAtOrDefault((int)(Get(e, "SelectedIndex") ?? -1));
                string? title = Text(e, "Title") is { Length: > 0 } t ? t : Text(e, "DialogTitle");
                nodes.Add(new(e, $"{title}: {(selected == null ? "" : Text(selected, "Name"))}", Names(Text(e, "Title"), Text(e, "DialogTitle"), e.AutomationId)));
                return;
            case InputView input:
                string? label = Text(e, "Label") is { Length: > 0 } l ? l : input.Placeholder is { Length: > 0 } p ? p : "Entry";
                string suffix = Text(e, "SuffixText") ?? "";
                if (suffix.Length > 0 && !suffix.StartsWith(' ')) suffix = " " + suffix;
                nodes.Add(new(e, $"{label}: {input.Text}{suffix}", Names(label, input.Placeholder, e.AutomationId)));
                return;
            case Button button:
                string? caption = button.Text is { Length: > 0 } ? button.Text : File(button.ImageSource) ?? button.AutomationId;
                nodes.Add(new(e, $"[{caption}]", Names(button.Text, button.AutomationId, File(button.ImageSource))));
                return;
            case ImageButton image:
                nodes.Add(new(e, $"[{File(image.Source) ?? image.AutomationId}]", Names(image.AutomationId, File(image.Source))));
                return;
            case Label text:
                string? value = text.Text ?? text.FormattedText?.ToString();
                if (!string.IsNullOrEmpty(value)) nodes.Add(new(e, value, Names(value, e.AutomationId)));
                return;
            case CheckBox box:
                nodes.Add(new(e, box.IsChecked ? "[x]" : "[ ]", Names(e.AutomationId)));
                return;
            case Switch toggle:
                nodes.Add(new(e, toggle.IsToggled ? "[on]" : "[off]", Names(e.AutomationId)));
                return;
            case RadioButton radio:
                string? content = radio.Content as string ?? (radio.Content as Label)?.Text ?? radio.Value?.ToString();
                nodes.Add(new(e, (radio.IsChecked ? "(x) " : "( ) ") + content, Names(content, e.AutomationId)));
                return;
            case Slider slider:
                nodes.Add(new(e, "Slider: " + Math.Round(slider.Value, 2).ToString(CultureInfo.CurrentCulture), Names("Slider", e.AutomationId)));
                return;
            case Picker picker:
                nodes.Add(new(e, $"{picker.Title}: {picker.SelectedItem}", Names(picker.Title, e.AutomationId)));
                return;
            case ItemsView or ListView:
                Rows(e, nodes);
                return;
            case Image image:
                if (image.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                    nodes.Add(new(e, $"[{File(image.Source) ?? image.AutomationId}]", Names(image.AutomationId, File(image.Source))));
                return;
        }
        foreach (var child in Children(e))
        {
            Walk(child, nodes);
            // A check box, switch or radio button without text takes the label right after it as its caption.
            if (nodes.Count >= 2 && nodes[^2] is { Element: CheckBox or Switch or RadioButton } mark && nodes[^1] is { Element: Label } next
                && mark.Line is "[x]" or "[ ]" or "[on]" or "[off]" or "(x) " or "( ) ")
            {
                nodes[^2] = mark with { Line = mark.Line!.TrimEnd() + " " + next.Line, Names = [.. mark.Names, .. next.Names] };
                nodes.RemoveAt(nodes.Count - 1);
            }
        }
    }

    /// <summary>Realises each item of a list from its template (kept while the item stays) and adds one line
    /// for the row, then its parts (not printed, but found by tap and the others).</summary>
    static void Rows(Element list, List<Node> nodes)
    {
        var (source, template) = list switch
        {
            ItemsView v => (v.ItemsSource, v.ItemTemplate),
            ListView l => (l.ItemsSource, l.ItemTemplate),
            _ => (null, null),
        };
        var items = source?.Cast<object>().ToList() ?? [];
        if (list is GroupableItemsView { IsGrouped: true }) items = items.SelectMany(g => (g as IEnumerable)?.Cast<object>() ?? []).ToList();
        var old = rows.GetOrCreateValue(list);
        var current = new Dictionary<object, View>(ReferenceEqualityComparer.Instance);
        foreach (var item in items)
        {
            if (!old.TryGetValue(item, out var row))
            {
                var content = (template is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : template)?.CreateContent();
                row = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item.ToString() };
                row.BindingContext = item;
                row.Parent = list;
            }
            current[item] = row;
            var parts = new List<Node>();
            Walk(row, parts);
            var line = string.Join(" | ", parts.Where(p => p.Line != null).Select(p => p.Line));
            var menu = MenuItems(row).Select(MenuName).ToList();
            nodes.Add(new(row, "- " + line + (menu.Count > 0 ? "  (menu: " + string.Join(", ", menu) + ")" : ""), Names(line)));
            nodes.AddRange(parts.Select(p => p with { Line = null }));
        }
        old.Clear();
        foreach (var pair in current) old[pair.Key] = pair.Value;
        if (items.Count == 0 && list is ItemsView { EmptyView: string empty }) nodes.Add(new(list, empty, []));
    }

    static IEnumerable<Element> Descendants(Element e) => Children(e).SelectMany(c => Descendants(c).Prepend(c));

    static IEnumerable<Element> Ancestors(Element e)
    {
        for (var p = e.Parent; p != null && p is not Page; p = p.Parent) yield return p;
    }

    /// <summary>The first view (itself, then inside if <paramref name="inside"/>, then around it) that has what
    /// <paramref name="pick"/> picks.</summary>
    public static (View?, T?) Nearest<T>(Element e, Func<View, T?> pick, bool inside = true) where T : class
    {
        foreach (var view in (inside ? Descendants(e) : []).Prepend(e).Concat(Ancestors(e)).OfType<View>())
            if (pick(view) is { } found) return (view, found);
        return (null, null);
    }

    public static Page? PageOf(Element e)
    {
        while (e.Parent != null && e is not Page) e = e.Parent;
        return e as Page;
    }

    /// <summary>The row of a list that <paramref name="e"/> belongs to, and the list.</summary>
    public static (View? Row, Element? List) RowOf(Element e)
    {
        for (var p = e; p?.Parent != null; p = p.Parent)
            if (p.Parent is ItemsView or ListView && p is View row) return (row, p.Parent);
        return (null, null);
    }

    /// <summary>The context-menu and swipe items of an element (or of the row or view around it).</summary>
    public static List<Microsoft.Maui.Controls.MenuItem> MenuItems(Element e)
    {
        e = RowOf(e).Row ?? e;
        var (_, flyout) = Nearest(e, v => FlyoutBase.GetContextFlyout(v) as MenuFlyout);
        var (_, swipe) = Nearest(e, v => v as SwipeView);
        var items = new List<Microsoft.Maui.Controls.MenuItem>();
        if (flyout != null) items.AddRange(Flatten(flyout));
        if (swipe != null)
            foreach (var side in new[] { swipe.LeftItems, swipe.RightItems, swipe.TopItems, swipe.BottomItems })
                items.AddRange(side?.OfType<Microsoft.Maui.Controls.MenuItem>() ?? []);
        return items;
    }

    public static string? MenuName(Microsoft.Maui.Controls.MenuItem item) => item.Text is { Length: > 0 } text ? text : File(item.IconImageSource);

    static IEnumerable<Microsoft.Maui.Controls.MenuItem> Flatten(IEnumerable<IMenuElement> menu) =>
        menu.SelectMany(m => m is MenuFlyoutSubItem sub ? Flatten(sub) : m is Microsoft.Maui.Controls.MenuItem item ? [item] : []);
}
