/*
 * Creates or edits a shortcut in a modal page and returns it through a task, or null when the page
 * is cancelled. An existing shortcut fills the name and address fields, and an offline one shows
 * its address as "page:" followed by its page index. The page picker writes that same form, and
 * Accepted turns the address text back into a ShortcutData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Microsoft.Maui.Controls;

using Torvovex.Base;
using Torvovex.Translation;

namespace Torvovex.Dialog
{
	public partial class EditShortcut : ContentPage
	{
		private readonly TaskCompletionSource<ShortcutData> ActionTask = new TaskCompletionSource<ShortcutData>();
		public Task<ShortcutData> Action
		{
			get
			{
				return ActionTask.Task;
			}
		}

		public EditShortcut(ShortcutData link)
		{
			InitializeComponent();

			if (link == null)
			{
				textTitle.Text = AppResources.NewShortcuts;
				return;
			}

			textTitle.Text = AppResources.EditShortcut;
			entryName.Text = link.Name;
			entryAddress.Text = link.Adresse;

			if (!link.Online)
			{
				entryAddress.Text = "page:" + link.Page;
			}
		}

		protected override bool OnBackButtonPressed()
		{
			ActionTask.TrySetResult(null);

			return base.OnBackButtonPressed();
		}

		private async void ImageDrop_Tapped(object sender, EventArgs e)
		{
			var listPages = InternalLink.List.Select((x) => x.Name).ToArray();
			int selected = -1;
			try
			{
				// Preselects the page a "page:N" address names; any failure, including a null or
				// non-numeric text, leaves selected at -1.
				if (entryAddress.Text.StartsWith("page:", StringComparison.OrdinalIgnoreCase))
				{
					var s = entryAddress.Text;
					selected = Convert.ToInt32(s.Substring(5, s.Length - 5), System.Globalization.CultureInfo.InvariantCulture);
				}
			}
			catch { }

			var p = await PlatformService.Dialog.Choice(AppResources.ChoosePage, listPages, AppResources.Cancel, selected);

			// A result of -1 leaves both fields unchanged; the name is taken from the page only
			// when it is empty.
			if (p != -1)
			{
				entryAddress.Text = "page:" + p;
				if (string.IsNullOrEmpty(entryName.Text))
				{
					entryName.Text = InternalLink.List[p].Name;
				}
			}
		}

		private async void Accepted(object sender = null, EventArgs e = null)
		{
			var name = entryName.Text ?? "";
			var address = (entryAddress.Text ?? "").Trim();
			if (!address.Contains(':'))
			{
				if (address.Contains('@'))
				{
					address = "mailto:" + address;
				}
				else if (Regex.IsMatch(address, @"^[-+0-9\s]+$"))
				{
					address = "tel:" + address;
				}
				else
				{
					address = "https://" + address;
				}
			}

			var s = new ShortcutData(name, address);
			
			// A "page:" address is rebuilt as an offline shortcut. An index that is no page of the
			// list keeps the dialog open.
			if (address.StartsWith("page:", StringComparison.OrdinalIgnoreCase))
			{
				if (!int.TryParse(address.Substring(5), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var page) || page < 0 || page >= InternalLink.List.Count)
					return;
				s = new ShortcutData(name, page);
			}

			// Pops only if this call completed the task, so repeated taps cannot pop twice.
			if (ActionTask.TrySetResult(s))
				await Navigation.PopModalAsync();
		}

		private async void Rejected(object sender = null, EventArgs e = null)
		{
			if (ActionTask.TrySetResult(null))
				await Navigation.PopModalAsync();
        }

		public static async Task<ShortcutData> Show(ShortcutData link = null)
		{
			var dialog = new EditShortcut(link);
			await AppShell.Navigation.PushModalAsync(dialog);

			await dialog.Action;
			return dialog.Action.Result;
		}
	}
}
