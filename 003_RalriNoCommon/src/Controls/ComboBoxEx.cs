namespace RalriNo.Common.Controls
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Input;

	/// <summary>
	/// An enhanced combo box control with null value selection (blank) and other useful behaviors.
	/// </summary>
	public class ComboBoxEx : ComboBox
	{
		/// <summary>
		/// Internal Item Source used to include a null item at the beginning.
		/// </summary>
		private ObservableCollection<object> _internalItemList = null;

		/// <summary>
		/// Stores the previously selected item (not necessary if the ItemsSourceList is set to a 
		/// ReadOnlyObservableCollection)
		/// </summary>
		private IList _previouslySelectedItem = null;

		/// <summary>
		/// Stores the selected value binding info for restoration
		/// </summary>
		private Binding _selectedValueBinding = null;

		/// <summary>
		/// The caller's collection whose additions are copied into the internal item list
		/// </summary>
		private INotifyCollectionChanged _watchedItemSource = null;

		/// <summary>
		/// The null item content
		/// </summary>
		public static DependencyProperty NullValueContentProperty = DependencyProperty.Register("NullValueContent", typeof(object), typeof(ComboBoxEx), new PropertyMetadata(OnNullValueContentPropertyChanged)); 
		
		/// <summary>
		/// Initializes a new instance of the ComboBoxEx class.
		/// </summary>
		public ComboBoxEx()
		{
			// These handlers cover keys typed on the closed combo. GetContainerForItemOverride
			// adds the same handlers to each item container for the open drop-down.
			this.SelectionChanged += this.OnSelectionChanged;
			this.KeyUp += this.ComboBoxEx_KeyUp;
			this.TextInput += this.ComboBoxEx_TextInput;
			// The blank entry is on by default; set IncludeNullItem to false to leave ItemsSource
			// untouched.
			this.IncludeNullItem = true;
			this.IsJumpToValueCaseSensitive = false;
		}

		/// <summary>
		/// Gets or sets the null item content template
		/// </summary>
		public static DependencyProperty NullValueContentTemplateProperty =
			DependencyProperty.Register
			(
				"NullValueContentTemplate",			   // Name of the dependency property.
				typeof(DataTemplate),				   // Type of the dependency property.
				typeof(ComboBoxEx),					   // Owner of the dependency property.
				new PropertyMetadata
				(
					OnNullValueContentTemplatePropertyChanged
				)
			);

		/// <summary>
		/// Gets or sets a value indicating whether to include a null item in the item source otherwise it
		/// is left untouched.
		/// </summary>
		public bool IncludeNullItem { get; set; }

		/// <summary>
		/// Gets or sets the name of the property on the object Items that will be used to determine empty ComboBox jump
		/// to character.
		/// </summary>
		public string JumpToPropertyName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to make jump-to-value key comparisons case sensitive.
		/// </summary>
		public bool IsJumpToValueCaseSensitive { get; set; }

		/// <summary>
		/// Gets or sets the null item content
		/// </summary>
		public object NullValueContent
		{
			get { return this.GetValue(NullValueContentProperty); }
			set { this.SetValue(NullValueContentProperty, value); }
		}

		/// <summary>
		/// Handles null item content changes and updates the ListBoxItem accordingly
		/// </summary>
		/// <param name="d"></param>
		/// <param name="e"></param>
		private static void OnNullValueContentPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ComboBoxEx combo = ((ComboBoxEx)d);
			combo.OnNullValueContentChanged(e.OldValue, e.NewValue);
		}

		/// <summary>
		/// Gets or sets the null item content template
		/// </summary>
		public DataTemplate NullValueContentTemplate
		{
			get { return (DataTemplate)this.GetValue(NullValueContentTemplateProperty); }
			set { this.SetValue(NullValueContentTemplateProperty, value); }
		}

		/// <summary>
		/// Handles null item template changes and updates the ListBoxItem accordingly
		/// </summary>
		/// <param name="d"></param>
		/// <param name="e"></param>
		private static void OnNullValueContentTemplatePropertyChanged(DependencyObject d, 
			DependencyPropertyChangedEventArgs e)
		{
			ComboBoxEx combo = ((ComboBoxEx)d);
			combo.OnNullValueContentTemplateChanged((DataTemplate)e.OldValue, (DataTemplate)e.NewValue);
		}

		/// <summary>
		/// Gets or sets the list box item generated for the null value
		/// </summary>
		protected ListBoxItem NullValueListBoxItem { get; set; }

		/// <summary>
		/// Checks if the query string starts with the itemValue
		/// </summary>
		/// <param name="itemValue">The item value to check</param>
		/// <param name="textInput">The user entered value to search by</param>
		/// <returns></returns>
		protected bool CompareJumpToValue(string itemValue, string textInput)
		{
			bool returnValue = false;

			if (this.IsJumpToValueCaseSensitive)
			{
				// Case-sensitive matching uses culture rules, while case-insensitive matching is
				// ordinal.
				returnValue = itemValue.StartsWith(textInput, StringComparison.InvariantCulture);
			}
			else
			{
				returnValue = itemValue.StartsWith(textInput, StringComparison.OrdinalIgnoreCase);
			}

			return returnValue;
		}

		/// <summary>
		/// Handles the special backspace and delete key events on the ComboBox event, and handles them to provide
		/// the null value selection behavior.
		/// </summary>
		/// <param name="sender">event sender.</param>
		/// <param name="e">Key Event Args.</param>
		private void ComboBoxEx_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Delete || e.Key == Key.Back)
			{
				// Delete or Backspace clears the selection, and OnSelectionChanged then shows the
				// blank entry.
				this.SelectedValue = null;
				e.Handled = true;
			}
		}

		/// <summary>
		/// Handles text input events on the Combo Box
		/// </summary>
		/// <param name="sender">event sender.</param>
		/// <param name="e">Key Event Args.</param>
		private void ComboBoxEx_TextInput(object sender, TextCompositionEventArgs e)
		{
			// Jump-to is active only when JumpToPropertyName is set; otherwise text input is left
			// unhandled for the base control.
			if (!string.IsNullOrEmpty(this.JumpToPropertyName))
			{
				string keyValue = e.Text;
				if (!string.IsNullOrEmpty(keyValue))
				{
					// The blank entry is skipped. Every other item must expose the named property,
					// read by reflection, with a non-null value. Only the last typed text is
					// matched, and the first match in list order wins. With "Apple", "Banana",
					// "Berry", typing "b" selects "Banana".
					IEnumerable<object> query = this.Items.Cast<object>().Where(
						i => i != null && this.CompareJumpToValue(
							i.GetType().GetProperty(this.JumpToPropertyName).GetValue(i, null).ToString(), keyValue));

					object item = query.FirstOrDefault();

					if (item != null)
					{
						this.SelectedItem = item;
					}
				}

				// Input is marked handled even when nothing matches.
				e.Handled = true;
			}
		}

		/// <summary>
		/// Handles key events on the ComboBox items causing honoring the special Delete and Backspace keys.
		/// </summary>
		/// <returns>ComboBoxItems container.</returns>
		protected override DependencyObject GetContainerForItemOverride()
		{
			// Each container gets the combo's key handlers, so Delete, Backspace and jump-to also
			// work while the drop-down is open.
			DependencyObject container = base.GetContainerForItemOverride();

			UIElement element = container as UIElement;
			if (element != null)
			{
				element.KeyUp += this.ComboBoxEx_KeyUp;
				element.TextInput += this.ComboBoxEx_TextInput;
			}

			return container;
		}

		/// <summary>
		/// Catches the ItemsChanged event to process the items for the null item.
		/// </summary>
		/// <param name="e">Collection change event args.</param>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			// Remove the null value entry from a user action, clear also indicates a source object change.
			switch (e.Action)
			{
				// Reset means the list was cleared or the source changed. The cached blank
				// container is dropped so PrepareContainerForItemOverride can record the new one.
				case NotifyCollectionChangedAction.Reset:
					this.NullValueListBoxItem = null;
					break;
				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Replace:
					// The cached container is dropped only when the blank entry itself was removed
					// or replaced.
					if (e.OldItems.Contains(null))
					{
						this.NullValueListBoxItem = null;
					}

					break;
				default:
					break;
			}

			// Save the selected item for later comparison, otherwise value may be null on the base call. All these
			// steps are done in an effort to avoid copying the source item list.
			var selectedItem = this.SelectedItem;

			// Process the item lists
			base.OnItemsChanged(e);

			// If the items source is a list then check for the null value.
			var itemSourceList = this.ItemsSource as IList;
			var itemSourceCollection = this.ItemsSource as INotifyCollectionChanged;

			// Changes to the caller's collection are watched so that additions can be copied into
			// the internal list. The internal list is never watched, nor a source that is shown as
			// it is, and a source that is replaced is watched no more.
			if (itemSourceCollection != this._internalItemList && this._watchedItemSource != null)
			{
				this._watchedItemSource.CollectionChanged -= this.ItemsSource_CollectionChanged;
				this._watchedItemSource = null;
			}

			if (itemSourceCollection != null && itemSourceCollection != this._internalItemList &&
				this.IncludeNullItem && itemSourceList != null && !itemSourceList.Contains(null))
			{
				// Add our collection changed event handler
				itemSourceCollection.CollectionChanged += this.ItemsSource_CollectionChanged;
				this._watchedItemSource = itemSourceCollection;
			}

			// Get the 2-way selected value binding (if assigned)
			BindingExpression selectedValueBinding = this.GetBindingExpression(SelectedValueProperty);
			if (selectedValueBinding != null)
			{
				// The SelectedValue binding is kept so OnSelectionChanged can reattach it if it is
				// no longer attached.
				this._selectedValueBinding = selectedValueBinding.ParentBinding;
			}

			// If the item list is a list object, then we can use our _internalItemList collection, since we
			// are not bounded to a changing collection entirely, apply the null value at index 0. Remove lastly
			// the collection changed event handler since we are handling collection changes now.
			if (this.IncludeNullItem && itemSourceList != null && !itemSourceList.Contains(null))
			{
				// The source is copied with the blank entry at index 0, so [A, B] becomes [null,
				// A, B]. Assigning ItemsSource re-enters this method. The new source already holds
				// null, so this block does not run again.
				this._internalItemList = new ObservableCollection<object>();
				List<object> originalItemSource = itemSourceList.Cast<object>().ToList();
				originalItemSource.ForEach(item => this._internalItemList.Add(item));
				this._internalItemList.Insert(0, null);
				this.ItemsSource = this._internalItemList;
				this._internalItemList.CollectionChanged -= this.ItemsSource_CollectionChanged;
			}

			// Restore the selected item, unless the base call has selected one, such as the item of a
			// bound SelectedValue.
			if (this.SelectedItem == null)
			{
				this.SelectedItem = selectedItem;
			}

			// Select the default item if required
			if (this.SelectedItem == null)
			{
				// With nothing selected, index 0 is chosen, which is the blank entry whenever one
				// was inserted.
				this.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Monitors the collection changed event to perform the same null-add operation that was performed in the changes list.
		/// </summary>
		/// <param name="sender">event sender.</param>
		/// <param name="e">collection change event args.</param>
		private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				// Only additions are copied into the current ItemsSource. The blank entry is put
				// back at index 0 if it is missing. Removals, replacements and resets are not
				// copied.
				case NotifyCollectionChangedAction.Add:
					var originalItemSource = this.ItemsSource as IList;
					e.NewItems.Cast<object>().ToList().ForEach(i => originalItemSource.Add(i));
					if (!originalItemSource.Contains(null))
					{
						originalItemSource.Insert(0, null);
					}

					break;
				case NotifyCollectionChangedAction.Remove:
					break;
				case NotifyCollectionChangedAction.Replace:
					break;
				case NotifyCollectionChangedAction.Reset:
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Called when the Null Item content changes. Sets the list box item content.
		/// </summary>
		/// <param name="oldValue">old content</param>
		/// <param name="newValue">new content</param>
		private void OnNullValueContentChanged(object oldValue, object newValue)
		{
			// Without a blank container yet, the new content is applied later when
			// PrepareContainerForItemOverride creates one.
			if (this.NullValueListBoxItem != null)
			{
				this.NullValueListBoxItem.Content = newValue;
				OnApplyTemplate();
			}
		}

		/// <summary>
		/// Called when the Null Item Template changes. Sets the list box item content template.
		/// </summary>
		/// <param name="oldValue">old content template</param>
		/// <param name="newValue">new content template</param>
		private void OnNullValueContentTemplateChanged(DataTemplate oldValue, DataTemplate newValue)
		{
			if (this.NullValueListBoxItem != null)
			{
				this.NullValueListBoxItem.ContentTemplate = newValue;
				OnApplyTemplate();
			}
		}

		/// <summary>
		/// Handles selection changes to enforce the special null selection behavior. If a null value is now selected
		/// then the text content is displayed and the SeletedValue is null, indicating an empty value selection
		/// regardless of the default index 0 value. Otherwise if something other than the string content is selected
		/// we simply restore the text content template to generate the the string.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">Selection Changed Event Args.</param>
		protected virtual void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Restore the Selected Value binding if this is not the first selection and we temporarily remove
			// the binding in anticipation of a null value selection.
			BindingExpression selectedValueBinding = this.GetBindingExpression(SelectedValueProperty);
			// The saved SelectedValue binding is reattached whenever it is no longer attached.
			if (this._selectedValueBinding != null && selectedValueBinding == null)
			{
				this.SetBinding(SelectedValueProperty, this._selectedValueBinding);
			}

			// Any empty selection (the blank container, null, or index -1) shows the blank
			// container as selected, if one exists.
			if (this.SelectedItem == this.NullValueListBoxItem ||
				this.SelectedItem == null || this.SelectedIndex == -1)
			{
				if (this.NullValueListBoxItem != null)
					this.NullValueListBoxItem.IsSelected = true;
			}
		}

		/// <summary>
		/// Handles the preparation of our list box item at runtime.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="item"></param>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			base.PrepareContainerForItemOverride(element, item);

			ListBoxItem listBoxItem = element as ListBoxItem;

			// Special Content Template and String for the null value only. If a ListBoxItem already exists with null
			// Content, just change the content and content template. Since the Null Value content
			// and template fields are static, multiple controls using this functionality should all work as expected.
			if (item == null && listBoxItem != null)
			{
				// The null item shows NullValueContent through NullValueContentTemplate. Its
				// container is cached so later content or template changes and empty selections
				// can reach it.
				listBoxItem.Content = this.NullValueContent;
				listBoxItem.ContentTemplate = this.NullValueContentTemplate;
				this.NullValueListBoxItem = listBoxItem;
			}
		}
	}
}
