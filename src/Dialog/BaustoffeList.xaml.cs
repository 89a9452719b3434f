/*
 * Shows a modal picker of materials taken from six AppSettings collections, one list each, and
 * hands the tapped material back through a task. The constructor turns each collection into
 * RadioItem rows that share one code-built row template, marking the row whose material equals the
 * preselected one. Show pushes the page and awaits that task. A row tap completes it with the
 * material, while cancel or the back button complete it with null, and whichever comes first wins.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Layouts;

using CommunityToolkit.Maui;

using Torvovex.Base;
using Torvovex.Components;
using Torvovex.Translation;

namespace Torvovex.Dialog
{
	public partial class BaustoffeList : ContentPage
	{
		/// <summary>
		/// The dialog's result; it completes exactly once, with the tapped material or null when
		/// the dialog is dismissed; a later tap, cancel or back press leaves it as it is.
		/// </summary>
		private readonly TaskCompletionSource<MaterialData> ActionTask = new TaskCompletionSource<MaterialData>();
		public Task<MaterialData> Action
		{
			get
			{
				return ActionTask.Task;
			}
		}

		public BaustoffeList(MaterialData selected = null)
		{
			InitializeComponent();
			foreach (var list in new[] { blockList, stoneList, gravelList, sandList, clayList, otherList }) list.ItemTemplate = CreateItemTemplate();

			blockList.ItemsSource = baustoffeToRadioList(AppSettings.Current.BlockDatas, selected);
			stoneList.ItemsSource = baustoffeToRadioList(AppSettings.Current.StoneDatas, selected);
			gravelList.ItemsSource = baustoffeToRadioList(AppSettings.Current.GravelDatas, selected);
			sandList.ItemsSource = baustoffeToRadioList(AppSettings.Current.SandDatas, selected);
			clayList.ItemsSource = baustoffeToRadioList(AppSettings.Current.ClayDatas, selected);
			otherList.ItemsSource = baustoffeToRadioList(AppSettings.Current.OtherDatas, selected);
		}

		protected override bool OnBackButtonPressed()
		{
			// TrySetResult returns false once a tap or cancel has completed the task, so a late
			// back press keeps the chosen material.
			ActionTask.TrySetResult(null);

			return base.OnBackButtonPressed();
		}

		private async void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
		{
			// The row's BindingContext is the RadioItem built by baustoffeToRadioList, whose Raw
			// holds the material; only the first completion pops the page, so a double tap cannot
			// pop twice.
			if (sender is BindableObject body)
			{
				if (body.BindingContext is RadioItem item)
				{
					if (item.Raw is MaterialData data)
					{
						if (ActionTask.TrySetResult(data))
							await Navigation.PopModalAsync();
					}
				}
			}
		}

		private async void Rejected(object sender = null, EventArgs e = null)
		{
			// Pops only if this call completed the task, so a cancel after a tap pops nothing
			// more.
			if (ActionTask.TrySetResult(null))
				await Navigation.PopModalAsync();
        }

        /// <summary>
        /// Builds one row per material in list order; a null Name shows as an empty string, and
        /// only an entry equal to selected under == is marked.
        /// </summary>
        private static List<RadioItem> baustoffeToRadioList(ObservableCollection<MaterialData> baustoffeDatas, MaterialData selected = null)
		{

			List<RadioItem> data = new List<RadioItem>();
			for (int i = 0; i < baustoffeDatas.Count; i++)
			{
				data.Add(new RadioItem
				{
					Raw = baustoffeDatas[i],
					Value = baustoffeDatas[i].Name ?? "",
					Selected = baustoffeDatas[i] == selected
				});
			}

			return data;
		}

		private DataTemplate CreateItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					ColumnDefinitions =
					{
						new ColumnDefinition(new GridLength(32, GridUnitType.Absolute)),
						new ColumnDefinition(GridLength.Star)
					},
					HeightRequest = 45
				};

				var tap = new TapGestureRecognizer();
				tap.Tapped += TapGestureRecognizer_Tapped;
				grid.GestureRecognizers.Add(tap);

				var radioLayout = new FlexLayout
				{
					AlignItems = FlexAlignItems.Center,
					JustifyContent = FlexJustify.Start
				};
				// Every row shares this group name and the radio is disabled, so it only shows the
				// Selected binding; choosing goes through the grid's tap gesture.
				var radio = new RadioButton
				{
					GroupName = "list",
					IsEnabled = false
				};
				radio.SetBinding(RadioButton.IsCheckedProperty, nameof(RadioItem.Selected));
				radioLayout.Children.Add(radio);
				grid.Children.Add(radioLayout);

				var textLayout = new FlexLayout
				{
					AlignItems = FlexAlignItems.Center,
					JustifyContent = FlexJustify.Start
				};
				Grid.SetColumn(textLayout, 1);
				var label = new Label
				{
					StyleId = "value",
					FontSize = 18,
					LineBreakMode = LineBreakMode.TailTruncation
				};
				label.SetBinding(Label.TextProperty, nameof(RadioItem.Value));
				// Looks for TextColor in the page resources first, then the application's; the
				// color is bound only when the value found is an AppThemeColor.
				if ((Resources.TryGetValue("TextColor", out var textColor) || Application.Current?.Resources.TryGetValue("TextColor", out textColor) == true) && textColor is AppThemeColor themeColor)
				{
					label.SetBinding(Label.TextColorProperty, themeColor.GetBinding());
				}
				textLayout.Children.Add(label);
				grid.Children.Add(textLayout);

				return grid;
			});
		}

		public static async Task<MaterialData> Show(MaterialData selected = null)
		{
			var dialog = new BaustoffeList(selected);
			await AppShell.Navigation.PushModalAsync(dialog);

			// The task has completed once the await returns, so reading Result does not block.
			await dialog.Action;
			return dialog.Action.Result;
		}
	}
}
