/*
 * Shows the saved shortcuts, lets the user reorder them by dragging, and passes edit, remove and
 * open actions to the page's ShortcutsModel. ShortcutData.Current is the shared list that every
 * handler reads: it is loaded in the background when the page is built and saved in the background
 * when the page disappears. A drag stores the source row's list index in the drag data. The drop
 * handler finds the target row the same way and moves the entry within that list.
 */
using Torvovex.Base;
using Torvovex.Base.Models;

namespace Torvovex.Pages
{
    public partial class Shortcuts : ContentPage
    {
        /// <summary>
        /// Gives the base binding context the type ShortcutsModel so the command handlers can reach
        /// its commands; the getter casts, so a context of any other type throws when it is read.
        /// </summary>
        new public ShortcutsModel BindingContext
        {
            get
            {
                return (ShortcutsModel)base.BindingContext;
            }
            set
            {
                base.BindingContext = value;
            }
        }

        public Shortcuts()
        {
            InitializeComponent();
            // Loading runs on the thread pool and is not awaited, so the constructor returns
            // before ShortcutData.Current is filled.
            _ = Task.Run(ShortcutData.Load);
        }

        protected override void OnDisappearing()
        {
            // Saving is also started without being awaited, each time the page leaves the screen.
            _ = Task.Run(ShortcutData.Save);
        }

        private static void Image_DragStarting(object? sender, DragStartingEventArgs e)
        {
            if (sender is null)
            {
                return;
            }

            Grid parent = (Grid)((Image)sender).Parent;

            Label name = parent.FindByName<Label>("name");
            Label address = parent.FindByName<Label>("address");

            // Stays -1 if no entry matches; the loop does not stop at a match, so if several
            // entries share a name and address, the last one wins.
            int index = -1;

            for (int i = 0; i < ShortcutData.Current.Count; i++)
            {
                if (ShortcutData.Current[i].Name == name.Text && ShortcutData.Current[i].Adresse == address.Text)
                {
                    index = i;
                }
            }

            // Stored as invariant-culture text, which SwipeView_Drop parses back with the same
            // culture.
            e.Data.Properties["index"] = index.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private static void SwipeView_Drop(object? sender, DropEventArgs e)
        {
            if (sender is null)
            {
                return;
            }

            SwipeView parent = (SwipeView)((Element)sender).Parent;

            Grid dragDisplay = parent.FindByName<Grid>("dragDisplay");

            // Hides the indicator that SwipeView_DragOver showed.
            dragDisplay.IsVisible = false;

            Label name = parent.FindByName<Label>("name");
            Label address = parent.FindByName<Label>("address");

            int index = -1;

            for (int i = 0; i < ShortcutData.Current.Count; i++)
            {
                if (ShortcutData.Current[i].Name == name.Text && ShortcutData.Current[i].Adresse == address.Text)
                {
                    index = i;
                }
            }

            int dragIndex = System.Convert.ToInt32(e.Data.Properties["index"].ToString(), System.Globalization.CultureInfo.InvariantCulture);

            // A second reference to the dragged entry is inserted at the target position before
            // the original is removed.
            ShortcutData.Current.Insert(index, ShortcutData.Current[dragIndex]);

            // If the source came after the target, the insert moved it one place right. For
            // [A,B,C,D], dragging D (3) onto B (1) gives [A,D,B,C,D], so index 4 is removed,
            // leaving [A,D,B,C]. Dragging A (0) onto C (2) gives [A,B,A,C,D], and index 0 is
            // removed, leaving [B,A,C,D].
            if (dragIndex > index)
            {
                dragIndex += 1;
            }

            ShortcutData.Current.RemoveAt(dragIndex);

            e.Handled = true;
        }

        private static void SwipeView_DragOver(object? sender, DragEventArgs e)
        {
            if (sender is null)
            {
                return;
            }

            SwipeView parent = (SwipeView)((Element)sender).Parent;

            Grid dragDisplay = parent.FindByName<Grid>("dragDisplay");

            // The row's drop indicator stays visible until DragLeave or Drop hides it.
            dragDisplay.IsVisible = true;
        }

        private static void SwipeView_DragLeave(object? sender, DragEventArgs e)
        {
            if (sender is null)
            {
                return;
            }

            SwipeView parent = (SwipeView)((Element)sender).Parent;
            Grid dragDisplay = parent.FindByName<Grid>("dragDisplay");

            dragDisplay.IsVisible = false;
        }

        private void ShortcutEditCommand_Event(object? sender, EventArgs e)
        {
            // Passes the ShortcutData bound to the sender to the model's command; senders without
            // such a binding are ignored.
            if (sender is BindableObject item && item.BindingContext is ShortcutData data)
            {
                BindingContext.ShortcutEditCommand.Execute(data);
            }
        }

        private void ShortcutRemoveCommand_Event(object? sender, EventArgs e)
        {
            if (sender is BindableObject item && item.BindingContext is ShortcutData data)
            {
                BindingContext.ShortcutRemoveCommand.Execute(data);
            }
        }

        private void ShortcutOpenCommand_Event(object? sender, EventArgs e)
        {
            if (sender is BindableObject item && item.BindingContext is ShortcutData data)
            {
                BindingContext.ShortcutOpenCommand.Execute(data);
            }
        }
    }
}
