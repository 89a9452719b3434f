/*
 * Provides a labeled entry for a numeric value with a unit, with bindable text, label, unit,
 * read-only, bold and keyboard settings plus two commands. Edits to the inner entry set a dirty
 * flag. When editing completes or focus leaves, whichever comes first clears the flag and runs
 * ChangeCommand once. When the app uses the numerical keyboard and the control is editable, a tap
 * opens a calculator page instead of the system keyboard. A valid result from that page is written
 * back to the entry.
 */
using CommunityToolkit.Maui.Converters;
using Torvovex.Base;
using System.Windows.Input;

namespace Torvovex.Components;

public partial class UnitValueInput : Grid {
	/// <summary>
	/// Guards entry_Clicked so that another tap, while the calculator page is still awaited, does
	/// not open a second page.
	/// </summary>
	private bool isFunctionRunning;
	/// <summary>
	/// Set on each text change and cleared by the first completion or unfocus, so one batch of
	/// edits runs ChangeCommand once.
	/// </summary>
	private bool textChanged;

	public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(UnitValueInput));
	public static readonly BindableProperty LabelProperty = BindableProperty.Create("Label", typeof(string), typeof(UnitValueInput));
	public static readonly BindableProperty UnitProperty = BindableProperty.Create("Unit", typeof(string), typeof(UnitValueInput));
	public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create("IsReadOnly", typeof(bool), typeof(UnitValueInput), false);
	public static readonly BindableProperty IsBoldProperty = BindableProperty.Create("IsBold", typeof(bool), typeof(UnitValueInput), false);
	public static readonly BindableProperty ShowKeyboardProperty = BindableProperty.Create("ShowKeyboard", typeof(bool), typeof(UnitValueInput), true);
	public static readonly BindableProperty ReturnCommandProperty = BindableProperty.Create("ReturnCommand", typeof(ICommand), typeof(UnitValueInput));
	public static readonly BindableProperty ChangeCommandProperty = BindableProperty.Create("ChangeCommand", typeof(ICommand), typeof(UnitValueInput));

	public string Text {
		get => (string)GetValue(TextProperty);
		set => SetValue(TextProperty, value);
	}

	public string Label {
		get => (string)GetValue(LabelProperty);
		set => SetValue(LabelProperty, value);
	}

	public string Unit {
		get => (string)GetValue(UnitProperty);
		set => SetValue(UnitProperty, value);
	}

	public bool IsReadOnly {
		get => (bool)GetValue(IsReadOnlyProperty);
		set => SetValue(IsReadOnlyProperty, value);
	}

	public bool IsBold {
		get => (bool)GetValue(IsBoldProperty);
		set => SetValue(IsBoldProperty, value);
	}

	public bool ShowKeyboard {
		get => (bool)GetValue(ShowKeyboardProperty);
		set => SetValue(ShowKeyboardProperty, value);
	}

	public ICommand ReturnCommand {
		get => (ICommand)GetValue(ReturnCommandProperty);
		set => SetValue(ReturnCommandProperty, value);
	}

	public ICommand ChangeCommand {
		get => (ICommand)GetValue(ChangeCommandProperty);
		set => SetValue(ChangeCommandProperty, value);
	}

	public event EventHandler<EventArgs> Completed;
	public event EventHandler<TextChangedEventArgs> TextChanged;
	public event EventHandler<FocusEventArgs> Focused;

	public UnitValueInput() {
		InitializeComponent();

		// This runs before any XAML-assigned values, so IsReadOnly still holds its default false
		// here. entry_Clicked repeats the check on each tap.
		if(AppSettings.Current.InputMethod == InputMethod.NumericalKeyboard && !IsReadOnly)
			ShowKeyboard = false;
	}

	/// <summary>
	/// Parameters default to null so entry_Clicked can call this directly after writing a
	/// calculator result; Completed then gets null args.
	/// </summary>
	private void entry_Completed(object sender = null, EventArgs e = null) {
		Completed?.Invoke(this, e);

		if(textChanged) {
			textChanged = false;
			ChangeCommand?.Execute(null);
		}


	}

	private void entry_TextChanged(object sender, TextChangedEventArgs e) {
		TextChanged?.Invoke(this, e);

		textChanged = true;
	}

	private void entry_Focused(object sender, FocusEventArgs e) {
		// Passes the inner entry as sender, while Completed and TextChanged pass this control.
		Focused?.Invoke(sender, e);
	}

	private void entry_Unfocused(object sender, FocusEventArgs e) {
		if(textChanged) {
			textChanged = false;
			ChangeCommand?.Execute(null);
		}
	}

	private async void entry_Clicked(object sender, EventArgs e) {

		if(AppSettings.Current.InputMethod == InputMethod.NumericalKeyboard && !IsReadOnly) {

			// Reapplied on every tap because the app setting may have changed since construction.
			ShowKeyboard = false;

			if(!isFunctionRunning) {
				isFunctionRunning = true;

				// NaN means no value was chosen. Any other result is formatted in the current
				// culture, so 2.5 becomes "2,5" under a comma-decimal culture.
				double result = await Pages.Calculator.CalculatorPage.Show(entry.Text);

				if(!double.IsNaN(result)) {
					entry.Text = Convert.ToString(result, System.Globalization.CultureInfo.CurrentCulture);
					// If the text differed, setting it raised TextChanged, so this call runs
					// ChangeCommand before ReturnCommand.
					entry_Completed();

					ReturnCommand?.Execute(null);
				}


				isFunctionRunning = false;
			}
		} else
			ShowKeyboard = true;
	}
}
