namespace RalriNo.Common.Behaviors
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ServiceModel.DomainServices.Client.ApplicationServices;
	using System.Windows.Controls;
	using System.Windows.Interactivity;
	using System.Linq;

	/// <summary>
	/// Redirects the user to a NavigationUrl when the user is not a member of one of the AllowedRoles.
	/// </summary>
	public class RoleBasedRedirectAction : TriggerAction<Page>
	{
		/// <summary>
		/// Initializes a new instance of the RoleBasedRedirectAction class.
		/// </summary>
		public RoleBasedRedirectAction()
		{
			this.AllowedRoles = new List<string>();
		}

		/// <summary>
		/// Called after the action is attached to an AssociatedObject.
		/// </summary>
		protected override void OnAttached()
		{
			base.OnAttached();

			if (DesignTimeHelper.IsRuntime)
			{
				// Invoke the action again when the user logs out, if InvokeOnLoggedOut is set. XAML may set the flag
				// after the action is attached, so it is read at log out. This means the user may have navigated to the
				// redirect page now and t'is time to redirect again.
				WebContextBase.Current.Authentication.LoggedOut += this.Authentication_LoggedOut;
			}
		}

		/// <summary>
		/// Called when the action is being detached from its AssociatedObject, but before it has actually occurred.
		/// </summary>
		protected override void OnDetaching()
		{
			base.OnDetaching();

			// The global authentication service no longer holds a detached action.
			if (DesignTimeHelper.IsRuntime)
			{
				WebContextBase.Current.Authentication.LoggedOut -= this.Authentication_LoggedOut;
			}
		}

		/// <summary>
		/// Called when the user logs out.
		/// </summary>
		/// <param name="sender">Event Sender.</param>
		/// <param name="e">Authentication event args.</param>
		private void Authentication_LoggedOut(object sender, AuthenticationEventArgs e)
		{
			// The sender is passed only to satisfy the signature; Invoke ignores
			// its parameter.
			if (this.InvokeOnLoggedOut)
			{
				this.Invoke(sender);
			}
		}

		/// <summary>
		/// Gets or sets the url to redirect to if the user is not a member of one of the AllowedRoles
		/// </summary>
		[Category("Redirect Settings")]
		public string NavigationUrl { get; set; }

		/// <summary>
		/// Gets or sets the roles which will NOT cause a redirect if the user is a member of one of these.
		/// </summary>
		[Category("Redirect Settings")]
		[Description("A redirect will occur if the current user is NOT a member of one or more of these roles.")]
		public List<string> AllowedRoles { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to always perform a redirect.
		/// </summary>
		[Category("Redirect Settings")]
		[Description("This option will override the AllowedRoles security check, and redirect regardless of the current users roles.")]
		public bool AlwaysRedirect { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to perform a redirect when/if the user logs out.
		/// </summary>
		[Category("Redirect Settings")]
		public bool InvokeOnLoggedOut { get; set; }

		/// <summary>
		/// Redirect the user to NavigationUrl
		/// </summary>
		/// <param name="parameter">Not used.</param>
		protected override void Invoke(object parameter)
		{
			// At design time nothing happens, so the designer needs no web context.
			if (DesignTimeHelper.IsRuntime)
			{
				// Redirects when AlwaysRedirect is set or the user holds none of AllowedRoles. An
				// empty AllowedRoles list therefore always redirects at runtime.
				if (this.AlwaysRedirect ||
					this.AllowedRoles.Where(r => WebContextBase.Current.Authentication.User.IsInRole(r)).Count() == 0)
				{
					Uri uri;

					// RelativeOrAbsolute accepts relative page paths. A null or unparsable
					// NavigationUrl makes the action do nothing rather than throw.
					if (Uri.TryCreate(this.NavigationUrl, UriKind.RelativeOrAbsolute, out uri))
					{
						this.AssociatedObject.NavigationService.Navigate(uri);
					}
				}
			}
		}
	}
}
