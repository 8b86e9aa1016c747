namespace RalriNo.Common.Behaviors
{
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Interactivity;

	/// <summary>
	/// A switch parent action.
	/// </summary>
	public class SwitchParentAction : TriggerAction<DependencyObject>
	{
		/// <summary>
		/// Identifies the Target dependency property.
		/// </summary>
		public static readonly DependencyProperty TargetProperty = DependencyProperty.Register("Target", typeof(FrameworkElement), typeof(SwitchParentAction), new PropertyMetadata((PropertyChangedCallback)null));

		/// <summary>
		/// Identifies the NewParent dependency property.
		/// </summary>
		public static readonly DependencyProperty NewParentProperty = DependencyProperty.Register("NewParent", typeof(DependencyObject), typeof(SwitchParentAction), new PropertyMetadata((PropertyChangedCallback)null));

		/// <summary>
		/// This is the first parent Target had. It is captured once and never changes afterwards.
		/// </summary>
		private DependencyObject _originalParent;

		/// <summary>
		/// Initializes a new instance of the SwitchParentAction class.
		/// </summary>
		public SwitchParentAction()
		{
		}

		/// <summary>
		/// Gets or sets the target.
		/// </summary>
		public FrameworkElement Target
		{
			get
			{
				return (FrameworkElement)this.GetValue(TargetProperty);
			}

			set
			{
				this.SetValue(TargetProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the new parent.
		/// </summary>
		public DependencyObject NewParent
		{
			get
			{
				return (DependencyObject)this.GetValue(NewParentProperty);
			}

			set
			{
				this.SetValue(NewParentProperty, value);
			}
		}

		/// <summary>
		/// Invokes the action.
		/// </summary>
		/// <param name="parameter">parameter.</param>
		protected override void Invoke(object parameter)
		{
			this.SwapParent();
		}

		/// <summary>
		/// Modifies the controlParent of the selected element from the original parent to the new parent.
		/// </summary>
		private void SwapParent()
		{
			// The home parent is captured on the first Invoke, not on attach, so Target's parent
			// at that moment counts as home.
			if (this._originalParent == null) this._originalParent = this.Target.Parent;

			DependencyObject newParent;

			// Each call toggles: home goes to NewParent, and anywhere else goes back home. So
			// calls 1, 2 and 3 go to NewParent, home, NewParent.
			if (this.Target.Parent == this._originalParent)
			{
				newParent = this.NewParent;
			}
			else
			{
				newParent = this._originalParent;
			}

			// Target must be removed before it is added, because an element can have only one
			// parent.
			this.RemoveTarget();
			this.AddTarget(newParent);
		}

		/// <summary>
		/// Add the target to the new parent
		/// </summary>
		/// <param name="newParent">new parent.</param>
		protected void AddTarget(DependencyObject newParent)
		{
			// Only Border, Panel and ContentControl are handled; any other parent leaves Target
			// detached. Border and ContentControl replace their current child. Panel appends at
			// the end, so the original position is not kept.
			if (newParent is Border)
			{
				((Border)newParent).Child = this.Target;
			}
			else if (newParent is Panel)
			{
				((Panel)newParent).Children.Add(this.Target);
			}
			else if (newParent is ContentControl)
			{
				((ContentControl)newParent).Content = this.Target;
			}
		}

		/// <summary>
		/// Removes the target from it's parent.
		/// </summary>
		protected void RemoveTarget()
		{
			// Target stays in place if its parent is not a Border, Panel or ContentControl.
			if (this.Target.Parent is Border)
			{
				((Border)this.Target.Parent).Child = null;
			}
			else if (this.Target.Parent is Panel)
			{
				((Panel)this.Target.Parent).Children.Remove(this.Target);
			}
			else if (this.Target.Parent is ContentControl)
			{
				((ContentControl)this.Target.Parent).Content = null;
			}
		}
	}
}
