/*
 * Keeps a ToggleButton inside each ListBox row in step with that row's selection, in both
 * directions. Each layout pass copies every row's IsSelected into its toggle and hooks the
 * toggle's Checked and Unchecked events. Selection changes in the list are pushed into the toggles
 * of rows that have containers, and toggle clicks set IsSelected on the row that holds the toggle.
 * OnAttached hooks the list events, and OnDetaching removes them along with every toggle handler
 * it can still reach.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;

namespace RalriNo.Common.Behaviors
{
    public class ToggleButtonListBoxBehavior : Behavior<ListBox>
    {
        public ToggleButtonListBoxBehavior()
        {
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.LayoutUpdated += AssociatedObject_LayoutUpdated;
            AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.LayoutUpdated -= AssociatedObject_LayoutUpdated;
            AssociatedObject.SelectionChanged -= AssociatedObject_SelectionChanged;
            // The rows are walked again because the toggle handlers were attached to each toggle
            // during layout, not to the list itself.
            foreach (var row in AssociatedObject.ChildrenOfType<ListBoxItem>())
            {
                var toggle = row.ChildOfType<ToggleButton>();
                if (toggle != null)
                {
                    toggle.Checked -= ToggleButton_CheckChanged;
                    toggle.Unchecked -= ToggleButton_CheckChanged;
                }
            }
        }

        private void AssociatedObject_LayoutUpdated(object sender, System.EventArgs e)
        {
            foreach (var row in AssociatedObject.ChildrenOfType<ListBoxItem>())
            {
                var toggle = row.ChildOfType<ToggleButton>();
                if (toggle != null)
                {
                    // The state is copied while the handlers are off, so this sync does not write
                    // back into the selection. Runs on every layout pass, so rows added or realized
                    // later get their handlers too, each once.
                    toggle.Checked -= ToggleButton_CheckChanged;
                    toggle.Unchecked -= ToggleButton_CheckChanged;
                    toggle.IsChecked = row.IsSelected;
                    toggle.Checked += ToggleButton_CheckChanged;
                    toggle.Unchecked += ToggleButton_CheckChanged;
                }
            }
        }

        private void AssociatedObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Added items are checked before removed ones are unchecked. With single selection,
            // picking row B after row A raises one event that checks B's toggle and unchecks A's.
            ToggleItemsIsChecked(e.AddedItems, true);
            ToggleItemsIsChecked(e.RemovedItems, false);
        }

        private void ToggleButton_CheckChanged(object sender, RoutedEventArgs e)
        {
            var toggle = sender as ToggleButton;
            // An indeterminate toggle, whose IsChecked is null, counts as unchecked and deselects
            // its row.
            var isChecked = toggle != null && toggle.IsChecked.HasValue ? toggle.IsChecked.Value : false;

            // Setting IsSelected raises SelectionChanged, which writes the same value back to this
            // toggle. Because the value does not change, no further Checked or Unchecked event
            // fires.
            toggle.ParentOfType<ListBoxItem>().IsSelected = isChecked;
        }

        private void ToggleItemsIsChecked(System.Collections.IList items, bool isChecked)
        {
            foreach (var selectedItem in items)
            {
                ListBoxItem row = AssociatedObject.ItemContainerGenerator.ContainerFromItem(selectedItem) as ListBoxItem;
                // A row with no container yet is synced when it is realized.
                var toggle = row != null ? row.ChildOfType<ToggleButton>() : null;
                if (toggle != null) toggle.IsChecked = isChecked;
            }
        }
    }
}
