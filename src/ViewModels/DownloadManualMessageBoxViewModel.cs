using System.ComponentModel.Composition;
using BrimerelFisher.Xcalibur.Framework.UI.ViewModel;

namespace BrimerelFisher.Xcalibur.MethodManagement.Parts.ViewModels
{
	/// <summary>
	/// Asks for the zip file of a manual update.
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class DownloadManualMessageBoxViewModel : ViewModelBase
	{
		private string _selectedFilePath;

		/// <summary>
		/// The zip file, typed in or chosen with Browse
		/// </summary>
		public string SelectedFilePath
		{
			get => _selectedFilePath;
			set
			{
				_selectedFilePath = value;
				OnPropertyChanged(nameof(SelectedFilePath));
			}
		}
	}
}
