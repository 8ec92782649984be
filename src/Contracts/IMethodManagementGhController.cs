using System.Collections.Generic;
using System.Windows.Input;
using BrimerelFisher.Xcalibur.Framework.UI.Menu;
using BrimerelFisher.Xcalibur.Framework.UI.ToolBar;

namespace BrimerelFisher.Xcalibur.MethodManagement.Contracts.Controllers
{
	/// <summary>
	/// The Gateshead method download entries that the method editor hosts.
	/// </summary>
	public interface IMethodManagementGhController
	{
		/// <summary>
		/// Toolbar buttons for download and manual update
		/// </summary>
		IList<ToolBarCommandItem> ToolBarItems { get; }

		/// <summary>
		/// Action menu with the download and manual update entries
		/// </summary>
		IList<IMenuItemBase> MenuItems { get; }

		/// <summary>
		/// Cancels a download session; without an id, the one last seen in progress
		/// </summary>
		ICommand CancelCommand { get; }
	}
}
