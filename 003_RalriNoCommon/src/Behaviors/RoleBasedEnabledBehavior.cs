namespace RalriNo.Common.Behaviors
{
	using System.ServiceModel.DomainServices.Client.ApplicationServices;
	using System.Windows.Controls;
	using System.Linq;

	/// <summary>
	/// A role based enabled behavior, which controls the enabled state of a control based on a list of roles.
	/// </summary>
	public class RoleBasedEnabledBehavior : BaseRoleBasedBehavior<Control>
	{
		/// <summary>
		/// Updates the associated object.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">Authentication event args.</param>
		protected override void UpdateAssociatedObject(object sender, AuthenticationEventArgs e)
		{
			// The control is enabled only when the user holds at least one listed role. An empty
			// AllowedRoles list disables it at runtime.
			this.AssociatedObject.IsEnabled = this.AllowedRoles.Where(r => this.IsInRole(r)).Count() > 0;
		}
	}
}
