namespace RalriNo.Common.Behaviors
{
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Input;
	using System.Windows.Interactivity;

	/// <summary>
	/// Implements behavior that unchecks a toggle button when the delete or backspace key are pressed
	/// </summary>
	public class RemoveToggleButtonCheckBehavior : System.Windows.Interactivity.Behavior<ToggleButton>
	{
		public RemoveToggleButtonCheckBehavior()
		{
		}

		/// <summary>
		/// Called after the behavior is attached to an AssociatedObject.
		/// </summary>
		/// <remarks>
		/// Override this to hook up functionality to the AssociatedObject.
		/// </remarks>
		protected override void OnAttached()
		{
			base.OnAttached();
			// The button is unchecked after the key is released.
			this.AssociatedObject.KeyUp += this.AssociatedObject_KeyUp;
		}

		/// <summary>
		/// Called when a key is released up on the associated object after it is attached.
		/// </summary>
		/// <remarks>
		/// Unchecks the toggle button.
		/// </remarks>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Key event args.</param>
		private void AssociatedObject_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Delete || e.Key == Key.Back)
			{
				// The button is set to false rather than null, so a three-state button goes to
				// unchecked, not indeterminate.
				this.AssociatedObject.IsChecked = false;
			}
		}

		/// <summary>
		/// Called when the behavior is being detached from its AssociatedObject, but before it has actually occurred.
		/// </summary>
		/// <remarks>
		/// Override this to unhook functionality from the AssociatedObject.
		/// </remarks>
		protected override void OnDetaching()
		{
			base.OnDetaching();
			// Unhooking stops a detached behavior from changing the button. AssociatedObject is
			// still set at this point.
			this.AssociatedObject.KeyUp -= this.AssociatedObject_KeyUp;
		}
	}
}
