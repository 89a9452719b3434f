/*
 * Builds the calculator page in code. A local dictionary of styles uses data triggers on
 * Orientation and ScCollapsed to rearrange the grids and hide scientific buttons. The page then
 * assembles the view tree of an entry and button grids, bound to a new CalculatorModel. Nearly
 * every key sends its character through InputCharCommand, while the helpers below assemble styles,
 * setters, triggers and grid tracks.
 */
using System;
using System.Linq;
using Torvovex.Components;
using Torvovex.Translation;
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;
using Color = Microsoft.Maui.Graphics.Color;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace Torvovex.Pages.Calculator;

public partial class CalculatorPage : ContentPage
{
    /// <summary>
    /// Styles are read from the local dictionary by key, so each must be stored before it is read;
    /// a missing key throws. For example, in portrait with ScCollapsed true, ScientificGrid keeps a
    /// single row. Once ScCollapsed turns false, it switches to four rows.
    /// </summary>
    private void InitializeComponent()
    {
        var star = GridLength.Star;
        var auto = GridLength.Auto;

        var resources = new ResourceDictionary();

        var calcButton = NewStyle(typeof(Button), null,
            Set(VisualElement.BackgroundColorProperty, ThemeColor("#eeeeee", "#323232")),
            Set(Button.TextColorProperty, ThemeResource("TextColor")));
        resources["CalcButton"] = calcButton;

        var calcImageButton = NewStyle(typeof(ImageButton), null,
            Set(VisualElement.BackgroundColorProperty, ThemeColor("#eeeeee", "#323232")));
        resources["CalcImageButton"] = calcImageButton;

        resources["TopButton"] = NewStyle(typeof(Button), calcButton,
            Set(VisualElement.HeightRequestProperty, 28d),
            Set(VisualElement.WidthRequestProperty, 50d),
            Set(Button.FontSizeProperty, 14d),
            Set(Button.PaddingProperty, new Thickness(0)),
            Set(View.MarginProperty, new Thickness(4)));

        resources["TopImageButton"] = NewStyle(typeof(ImageButton), calcImageButton,
            Set(VisualElement.HeightRequestProperty, 28d),
            Set(VisualElement.WidthRequestProperty, 32d),
            Set(View.MarginProperty, new Thickness(0)));

        var scientButton = NewStyle(typeof(Button), null,
            Set(Button.TextColorProperty, ThemeResource("TextColor")),
            Set(VisualElement.BackgroundColorProperty, Colors.Transparent),
            Set(Button.FontSizeProperty, new Binding("ScFontSize")),
            Set(Button.PaddingProperty, new Thickness(8, 0)),
            Set(View.MarginProperty, new Thickness(4)),
            Set(Button.BorderWidthProperty, 0d),
            Set(Button.CornerRadiusProperty, 18));
        resources["ScientButton"] = scientButton;

        resources["ScientCollapsedButton"] = NewStyle(typeof(Button), scientButton,
            Trigger(typeof(Button), "Orientation", "Portrait",
                Set(VisualElement.IsVisibleProperty, false)),
            Trigger(typeof(Button), "ScCollapsed", "False",
                Set(VisualElement.IsVisibleProperty, true)));

        resources["ScientImageButton"] = NewStyle(typeof(ImageButton), calcImageButton,
            Trigger(typeof(ImageButton), "Orientation", "Landscape",
                Set(VisualElement.IsVisibleProperty, false)),
            Set(VisualElement.HeightRequestProperty, new Binding("ScFontSize")),
            Set(ImageButton.PaddingProperty, new Thickness(8, 0)),
            Set(View.MarginProperty, new Thickness(4)),
            Set(ImageButton.BorderWidthProperty, 0d),
            Set(ImageButton.CornerRadiusProperty, 18));

        var bigButton = NewStyle(typeof(Button), calcButton,
            Set(Button.FontSizeProperty, new Binding("BigFontSize")),
            Set(Button.PaddingProperty, new Thickness(0)),
            Set(View.MarginProperty, new Thickness(4)),
            Set(Button.CornerRadiusProperty, new Binding("BigCornerRadius")));
        resources["BigButton"] = bigButton;

        resources["BigImageButton"] = NewStyle(typeof(ImageButton), calcImageButton,
            Set(View.MarginProperty, new Thickness(4)),
            Set(ImageButton.CornerRadiusProperty, new Binding("BigCornerRadius")));

        resources["InputStack"] = NewStyle(typeof(StackLayout), null,
            Trigger(typeof(StackLayout), "Orientation", "Landscape",
                Set(View.MarginProperty, new Thickness(0))),
            Set(View.MarginProperty, new Thickness(0, 0, 0, 64)),
            Set(View.VerticalOptionsProperty, LayoutOptions.Start));

        resources["MainGrid"] = NewStyle(typeof(Grid), null,
            Trigger(typeof(Grid), "Orientation", "Landscape",
                Set(Grid.RowDefinitionsProperty, Rows(star)),
                Set(Grid.ColumnDefinitionsProperty, Columns(auto, star))),
            Set(Grid.RowDefinitionsProperty, Rows(auto, star)));

        resources["ScientificGrid"] = NewStyle(typeof(Grid), null,
            Trigger(typeof(Grid), "Orientation", "Landscape",
                Set(Grid.RowDefinitionsProperty, Rows(Stars(4))),
                Set(Grid.ColumnDefinitionsProperty, Columns(Stars(4))),
                Set(Grid.ColumnProperty, 0)),
            Trigger(typeof(Grid), "ScCollapsed", "False",
                Set(Grid.RowDefinitionsProperty, Rows(Stars(4)))),
            Set(Grid.RowDefinitionsProperty, Rows(Stars(1))),
            Set(Grid.ColumnDefinitionsProperty, Columns(Stars(5))),
            Set(Grid.RowProperty, 0));

        resources["BigGrid"] = NewStyle(typeof(Grid), null,
            Trigger(typeof(Grid), "Orientation", "Landscape",
                Set(Grid.RowDefinitionsProperty, Rows(Stars(4))),
                Set(Grid.ColumnDefinitionsProperty, Columns(Stars(5))),
                Set(Grid.ColumnProperty, 1)),
            Set(Grid.RowDefinitionsProperty, Rows(Stars(5))),
            Set(Grid.ColumnDefinitionsProperty, Columns(Stars(4))),
            Set(Grid.RowProperty, 1));

        resources["NumberGrid"] = NewStyle(typeof(Grid), null,
            Trigger(typeof(Grid), "Orientation", "Landscape",
                Set(Grid.RowProperty, 0)),
            Set(Grid.RowDefinitionsProperty, Rows(Stars(4))),
            Set(Grid.ColumnDefinitionsProperty, Columns(Stars(3))),
            Set(Grid.RowProperty, 1),
            Set(Grid.RowSpanProperty, 4),
            Set(Grid.ColumnProperty, 0),
            Set(Grid.ColumnSpanProperty, 3));

        resources["ArithmeticGrid"] = NewStyle(typeof(Grid), null,
            Trigger(typeof(Grid), "Orientation", "Landscape",
                Set(Grid.RowProperty, 0),
                Set(Grid.ColumnProperty, 3)),
            Set(Grid.RowDefinitionsProperty, Rows(Stars(4))),
            Set(Grid.ColumnDefinitionsProperty, Columns(Stars(1))),
            Set(Grid.RowProperty, 0),
            Set(Grid.RowSpanProperty, 4),
            Set(Grid.ColumnProperty, 3));

        resources["AcButton"] = NewStyle(typeof(Button), bigButton,
            Trigger(typeof(Button), "Orientation", "Landscape",
                Set(Grid.ColumnProperty, 4)),
            Set(Grid.RowProperty, 0),
            Set(Grid.ColumnProperty, 0));

        resources["Br1Button"] = NewStyle(typeof(Button), bigButton,
            Trigger(typeof(Button), "Orientation", "Landscape",
                Set(Grid.RowProperty, 1),
                Set(Grid.ColumnProperty, 4)),
            Set(Grid.RowProperty, 0),
            Set(Grid.ColumnProperty, 1));

        resources["Br2Button"] = NewStyle(typeof(Button), bigButton,
            Trigger(typeof(Button), "Orientation", "Landscape",
                Set(Grid.RowProperty, 2),
                Set(Grid.ColumnProperty, 4)),
            Set(Grid.RowProperty, 0),
            Set(Grid.ColumnProperty, 2));

        resources["EqButton"] = NewStyle(typeof(Button), bigButton,
            Trigger(typeof(Button), "Orientation", "Landscape",
                Set(Grid.RowProperty, 3),
                Set(Grid.ColumnProperty, 4)),
            Set(Grid.RowProperty, 4),
            Set(Grid.ColumnProperty, 3));

        this.Title = AppResources.MenuCalculator;
        this.BindingContext = new CalculatorModel();

        this.Resources.Add(resources);
        var invertedBoolConverter = new InvertedBoolConverter();
        this.Resources["InvertedBoolConverter"] = invertedBoolConverter;

        var root = new Grid
        {
            Margin = new Thickness(10),
            RowDefinitions = Rows(auto, star)
        };

        var inputStack = new StackLayout { Style = (Style)resources["InputStack"] };
        Grid.SetRow(inputStack, 0);

        var topBar = new FlexLayout
        {
            Direction = FlexDirection.Column,
            JustifyContent = FlexJustify.SpaceBetween
        };

        var settingsStack = new StackLayout
        {
            Margin = new Thickness(0),
            Orientation = StackOrientation.Horizontal
        };

        var angleButton = new Button { Style = (Style)resources["TopButton"] };
        angleButton.SetBinding(Button.TextProperty, new Binding("AngleText"));
        angleButton.SetBinding(Button.CommandProperty, new Binding("ChangeAngleUnitsCommand"));
        settingsStack.Children.Add(angleButton);

        var roundingButton = new Button { Style = (Style)resources["TopButton"] };
        roundingButton.SetBinding(Button.TextProperty, new Binding("RoundText"));
        roundingButton.SetBinding(Button.CommandProperty, new Binding("ChangeRoundingCommand"));
        settingsStack.Children.Add(roundingButton);

        topBar.Children.Add(settingsStack);

        var historyStack = new StackLayout
        {
            Margin = new Thickness(0),
            Orientation = StackOrientation.Horizontal
        };

        var historyButton = new ImageButton
        {
            Source = ImageSource.FromFile("history.png"),
            Style = (Style)resources["TopImageButton"],
            Aspect = Aspect.AspectFit,
            AutomationId = "history"
        };
        historyButton.SetBinding(ImageButton.CommandProperty, new Binding("OpenRecentCommand"));
        historyButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("SendResult", converter: invertedBoolConverter));
        historyStack.Children.Add(historyButton);

        topBar.Children.Add(historyStack);
        inputStack.Children.Add(topBar);

        var entry = new AdvancedEntry
        {
            HorizontalTextAlignment = TextAlignment.End,
            IsSpellCheckEnabled = false,
            IsTextPredictionEnabled = false
        };
        entry.SetBinding(Entry.TextProperty, new Binding("EntryText", BindingMode.TwoWay));
        entry.SetBinding(Entry.TextColorProperty, ThemeResource("TextColor"));
        entry.SetBinding(Entry.FontSizeProperty, new Binding("EntryFontSize"));
        entry.SetValue(AdvancedEntry.ShowBorderProperty, false);
        entry.SetValue(AdvancedEntry.AlwaysFocusedProperty, true);
        entry.SetValue(AdvancedEntry.ShowKeyboardProperty, false);
        entry.SetBinding(Entry.CursorPositionProperty, new Binding("EntryCursorPosition", BindingMode.TwoWay));
        entry.SetBinding(Entry.ReturnCommandProperty, new Binding("CalculateCommand"));
        inputStack.Children.Add(entry);

        root.Children.Add(inputStack);

        var mainGrid = new Grid
        {
            Margin = new Thickness(0),
            Style = (Style)resources["MainGrid"]
        };
        Grid.SetRow(mainGrid, 1);

        var scientificGrid = new Grid { Style = (Style)resources["ScientificGrid"] };
        var scient = (Style)resources["ScientButton"];
        var scientCollapsed = (Style)resources["ScientCollapsedButton"];

        scientificGrid.Children.Add(InputButton("!", "!", 0, 0, scient));
        scientificGrid.Children.Add(InputButton("^", "^", 0, 1, scient));
        scientificGrid.Children.Add(InputButton("√", "√", 0, 2, scient));
        scientificGrid.Children.Add(InputButton("%", "%", 0, 3, scient));

        var collapseButton = new ImageButton
        {
            Source = ImageSource.FromFile("expand_more.png"),
            Style = (Style)resources["ScientImageButton"]
        };
        Grid.SetRow(collapseButton, 0);
        Grid.SetColumn(collapseButton, 4);
        collapseButton.SetBinding(ImageButton.CommandProperty, new Binding("ToggleScCollapsedCommand"));
        scientificGrid.Children.Add(collapseButton);

        scientificGrid.Children.Add(InputButton("e", "e", 1, 0, scientCollapsed));
        scientificGrid.Children.Add(InputButton("π", "π", 1, 1, scientCollapsed));
        scientificGrid.Children.Add(InputButton("log", "log", 1, 2, scientCollapsed));
        scientificGrid.Children.Add(InputButton("ln", "ln", 1, 3, scientCollapsed));

        scientificGrid.Children.Add(InputButton("sin", "sin", 2, 0, scientCollapsed));
        scientificGrid.Children.Add(InputButton("cos", "cos", 2, 1, scientCollapsed));
        scientificGrid.Children.Add(InputButton("tan", "tan", 2, 2, scientCollapsed));

        scientificGrid.Children.Add(InputButton("asin", "asin", 3, 0, scientCollapsed));
        scientificGrid.Children.Add(InputButton("acos", "acos", 3, 1, scientCollapsed));
        scientificGrid.Children.Add(InputButton("atan", "atan", 3, 2, scientCollapsed));

        mainGrid.Children.Add(scientificGrid);

        var bigGrid = new Grid { Style = (Style)resources["BigGrid"] };

        var numberGrid = new Grid { Style = (Style)resources["NumberGrid"] };
        numberGrid.Children.Add(InputButton("7", "7", 0, 0, bigButton));
        numberGrid.Children.Add(InputButton("8", "8", 0, 1, bigButton));
        numberGrid.Children.Add(InputButton("9", "9", 0, 2, bigButton));
        numberGrid.Children.Add(InputButton("4", "4", 1, 0, bigButton));
        numberGrid.Children.Add(InputButton("5", "5", 1, 1, bigButton));
        numberGrid.Children.Add(InputButton("6", "6", 1, 2, bigButton));
        numberGrid.Children.Add(InputButton("1", "1", 2, 0, bigButton));
        numberGrid.Children.Add(InputButton("2", "2", 2, 1, bigButton));
        numberGrid.Children.Add(InputButton("3", "3", 2, 2, bigButton));

        var separatorButton = new Button { CommandParameter = ".", Style = bigButton };
        separatorButton.SetBinding(Button.TextProperty, new Binding("Separator"));
        Grid.SetRow(separatorButton, 3);
        Grid.SetColumn(separatorButton, 0);
        separatorButton.SetBinding(Button.CommandProperty, new Binding("InputCharCommand"));
        numberGrid.Children.Add(separatorButton);

        numberGrid.Children.Add(InputButton("0", "0", 3, 1, bigButton));

        var backButton = new ImageButton
        {
            Source = ImageSource.FromFile("backspace.png"),
            Style = (Style)resources["BigImageButton"]
        };
        Grid.SetRow(backButton, 3);
        Grid.SetColumn(backButton, 2);
        backButton.SetBinding(ImageButton.CommandProperty, new Binding("InputBackCommand"));
        numberGrid.Children.Add(backButton);

        bigGrid.Children.Add(numberGrid);

        var arithmeticGrid = new Grid { Style = (Style)resources["ArithmeticGrid"] };
        arithmeticGrid.Children.Add(InputButton("÷", "/", 0, 0, bigButton));
        arithmeticGrid.Children.Add(InputButton("×", "*", 1, 0, bigButton));
        arithmeticGrid.Children.Add(InputButton("-", "-", 2, 0, bigButton));
        arithmeticGrid.Children.Add(InputButton("+", "+", 3, 0, bigButton));
        bigGrid.Children.Add(arithmeticGrid);

        var clearButton = new Button { Text = "AC", Style = (Style)resources["AcButton"] };
        clearButton.SetBinding(Button.CommandProperty, new Binding("InputClearCommand"));
        clearButton.SetAppThemeColor(VisualElement.BackgroundColorProperty, Color.FromArgb("#e6d2ff"), Color.FromArgb("#503a69"));
        bigGrid.Children.Add(clearButton);

        var openBracketButton = new Button { Text = "(", CommandParameter = "(", Style = (Style)resources["Br1Button"] };
        openBracketButton.SetBinding(Button.CommandProperty, new Binding("InputCharCommand"));
        bigGrid.Children.Add(openBracketButton);

        var closeBracketButton = new Button { Text = ")", CommandParameter = ")", Style = (Style)resources["Br2Button"] };
        closeBracketButton.SetBinding(Button.CommandProperty, new Binding("InputCharCommand"));
        bigGrid.Children.Add(closeBracketButton);

        var equalsButton = new Button { Text = "=", Style = (Style)resources["EqButton"] };
        equalsButton.SetBinding(Button.CommandProperty, new Binding("CalculateCommand"));
        equalsButton.SetAppThemeColor(VisualElement.BackgroundColorProperty, Color.FromArgb("#a3e2ff"), Color.FromArgb("#106288"));
        equalsButton.Triggers.Add(Trigger(typeof(Button), "SendResult", "True",
            Set(Button.TextProperty, "OK")));
        bigGrid.Children.Add(equalsButton);

        mainGrid.Children.Add(bigGrid);
        root.Children.Add(mainGrid);

        this.Content = root;
    }

    /// <summary>
    /// Row and column are indices in the parent grid. For example, the 0 key at row 3, column 1
    /// sits in the fourth row, second column of the number grid.
    /// </summary>
    private static Button InputButton(string text, string parameter, int row, int column, Style style)
    {
        // The parameter can differ from the label: "×" sends "*".
        var button = new Button { Text = text, CommandParameter = parameter, Style = style };
        Grid.SetRow(button, row);
        Grid.SetColumn(button, column);
        button.SetBinding(Button.CommandProperty, new Binding("InputCharCommand"));
        return button;
    }

    /// <summary>
    /// While a trigger's condition holds, its setters override the style's plain setters. A trigger
    /// therefore wins even when it is listed before them.
    /// </summary>
    private static Style NewStyle(Type targetType, Style? basedOn, params object[] members)
    {
        var style = new Style(targetType) { BasedOn = basedOn };
        foreach (var member in members)
        {
            // Any member that is not a trigger must be a Setter; anything else fails the cast with
            // InvalidCastException.
            if (member is TriggerBase trigger)
                style.Triggers.Add(trigger);
            else
                style.Setters.Add((Setter)member);
        }
        return style;
    }

    private static Setter Set(BindableProperty property, object value) =>
        new Setter { Property = property, Value = value };

    private static DataTrigger Trigger(Type targetType, string path, string value, params Setter[] setters)
    {
        // Value is kept as a string such as "Landscape" or "False", so the trigger matches only
        // when the bound value equals that text.
        var trigger = new DataTrigger(targetType) { Binding = new Binding(path), Value = value };
        foreach (var setter in setters)
            trigger.Setters.Add(setter);
        return trigger;
    }

    private static BindingBase ThemeColor(string light, string dark) =>
        new AppThemeColor { Light = Color.FromArgb(light), Dark = Color.FromArgb(dark) }.GetBinding();

    /// <summary>
    /// This needs Application.Current and an AppThemeColor under the key in the app resources;
    /// otherwise it throws.
    /// </summary>
    private static BindingBase ThemeResource(string key) =>
        ((AppThemeColor)Application.Current!.Resources[key]).GetBinding();

    /// <summary>
    /// Each call builds a new collection, so no two styles share the same definitions.
    /// </summary>
    private static RowDefinitionCollection Rows(params GridLength[] heights) =>
        new RowDefinitionCollection(heights.Select(height => new RowDefinition(height)).ToArray());

    /// <summary>
    /// Columns(auto, star) gives one column sized to its content and a second that takes the
    /// remaining width.
    /// </summary>
    private static ColumnDefinitionCollection Columns(params GridLength[] widths) =>
        new ColumnDefinitionCollection(widths.Select(width => new ColumnDefinition(width)).ToArray());

    /// <summary>
    /// For example, Stars(4) gives four equal star-sized tracks.
    /// </summary>
    private static GridLength[] Stars(int count) =>
        Enumerable.Repeat(GridLength.Star, count).ToArray();
}
