namespace RalriNo.Common.Behaviors
{
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Linq;
	using System.ServiceModel.DomainServices.Client.ApplicationServices;
	using System.Windows;
	using System.Windows.Interactivity;

	/// <summary>
	/// Provides default role security behavior.
	/// </summary>
	/// <typeparam name="T">The type of dependency object to attach to.</typeparam>
	public abstract class BaseRoleBasedBehavior<T> : Behavior<T> where T : DependencyObject
	{
		/// <summary>
		/// Initializes a new instance of the BaseRoleBasedBehavior class.
		/// </summary>
		public BaseRoleBasedBehavior()
		{
			this.AllowedRoles = new StringCollection();
		}

		/// <summary>
		/// Gets or sets the roles which are permitted access the associated behavior object.
		/// </summary>
		[Category("Security Settings")]
		[Description("Associated control will only be visible if the current user is a member of one or more of these roles.")]
		public StringCollection AllowedRoles { get; set; }

		/// <summary>
		/// Called after the behavior is attached to an AssociatedObject.
		/// </summary>
		/// <remarks>
		/// Override this to hook up functionality to the AssociatedObject.
		/// </remarks>
		protected override void OnAttached()
		{
			base.OnAttached();

			// At design time no handlers are added, and IsInRole reports every role as held.
			if (DesignTimeHelper.IsRuntime)
			{
				// The rule is evaluated again after every sign-in and sign-out while attached.
				WebContextBase.Current.Authentication.LoggedIn += this.UpdateAssociatedObject;
				WebContextBase.Current.Authentication.LoggedOut += this.UpdateAssociatedObject;
			}

			// The first evaluation runs on attach with null event args, so subclasses must not
			// depend on the args.
			this.UpdateAssociatedObject(this, null);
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

			// The global authentication service no longer holds a detached behavior.
			if (DesignTimeHelper.IsRuntime)
			{
				WebContextBase.Current.Authentication.LoggedIn -= this.UpdateAssociatedObject;
				WebContextBase.Current.Authentication.LoggedOut -= this.UpdateAssociatedObject;
			}
		}

		/// <summary>
		/// Updates the associated object.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">Authentication event args.</param>
		protected abstract void UpdateAssociatedObject(object sender, AuthenticationEventArgs e);

		/// <summary>
		/// Determines if the user is in the specified role.
		/// </summary>
		/// <param name="roleName"></param>
		/// <returns></returns>
		protected bool IsInRole(string roleName)
		{
			if (DesignTimeHelper.IsRuntime)
			{
				return WebContextBase.Current.Authentication.User.IsInRole(roleName);
			}

			// At design time every role counts as held, so role-restricted controls look permitted
			// in the designer.
			return true;
		}
	}
}
