using System.Windows;
using BrimerelFisher.Xcalibur.MethodManagement.Parts.ViewModels;
using Microsoft.Win32;

namespace BrimerelFisher.Xcalibur.MethodManagement.Parts.Views
{
	/// <summary>
	/// Prompt, path box and Browse button for the zip file of a manual update.
	/// </summary>
	public partial class DownloadManualMessageBoxView
	{
		public DownloadManualMessageBoxView()
		{
			InitializeComponent();
		}

		private void Browse(object sender, RoutedEventArgs e)
		{
			var dialog = new OpenFileDialog { Filter = "Zip files (*.zip)|*.zip" };
			if (dialog.ShowDialog() == true)
			{
				((DownloadManualMessageBoxViewModel)DataContext).SelectedFilePath = dialog.FileName;
			}
		}
	}
}
