namespace BrimerelFisher.Xcalibur.MethodManagement.Parts.Views
{
	/// <summary>
	/// Check list of the templates to install.
	/// </summary>
	public partial class DownloadSelectionDialogView
	{
		public DownloadSelectionDialogView()
		{
			InitializeComponent();
		}
	}
}
