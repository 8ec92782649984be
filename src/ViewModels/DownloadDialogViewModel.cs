using System.ComponentModel.Composition;
using System.Windows.Input;
using BrimerelFisher.Xcalibur.Framework.UI.ViewModel;
using BrimerelFisher.Xcalibur.MethodManagement.Contracts.Controllers;

namespace BrimerelFisher.Xcalibur.MethodManagement.Parts.ViewModels
{
	/// <summary>
	/// Progress of a download session, with its Cancel button.
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class DownloadDialogViewModel : ViewModelBase
	{
		private int _progress;

		[Import]
		private IMethodManagementGhController _controller = null;

		/// <summary>
		/// Percent of the session done
		/// </summary>
		public int Progress
		{
			get => _progress;
			set
			{
				_progress = value;
				OnPropertyChanged(nameof(Progress));
			}
		}

		/// <summary>
		/// The Cancel button's command: the controller's, run with no session id
		/// </summary>
		public ICommand CancelCommand => _controller.CancelCommand;
	}
}
