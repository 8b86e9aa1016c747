namespace RalriNo.Common.Behaviors
{
	using System.ServiceModel.DomainServices.Client.ApplicationServices;
	using System.Windows;
	using System.Windows.Interactivity;

    /// <summary>
    /// A user logged out trigger.
    /// </summary>
    public class UserLoggedOutTrigger : TriggerBase<DependencyObject>
    {
        /// <summary>
        /// This is called when the behavior is attached.
        /// </summary>
        protected override void OnAttached()
        {
			base.OnAttached();
            // Attached actions run on every sign-out while the trigger is attached.
            WebContextBase.Current.Authentication.LoggedOut += new System.EventHandler<AuthenticationEventArgs>(this.Authentication_LoggedOut);
        }

        /// <summary>
        /// This is called when the behavior is detached.
        /// </summary>
        protected override void OnDetaching()
        {
			base.OnDetaching();
            // A new delegate over the same method and instance compares equal, so this removes the
            // handler added in OnAttached.
            WebContextBase.Current.Authentication.LoggedOut -= new System.EventHandler<AuthenticationEventArgs>(this.Authentication_LoggedOut);
        }

        /// <summary>
        /// Called when the user logs out.
        /// </summary>
        /// <param name="sender">Event Sender.</param>
        /// <param name="e">Authentication event args.</param>
        private void Authentication_LoggedOut(object sender, AuthenticationEventArgs e)
        {
            // The trigger itself is passed as the action parameter.
            this.InvokeActions(this);
        }
    }
}
