namespace BrimerelFisher.Xcalibur.MethodManagement.Parts.Views
{
	/// <summary>
	/// Progress bar and Cancel button of a download session.
	/// </summary>
	public partial class DownloadDialogView
	{
		public DownloadDialogView()
		{
			InitializeComponent();
		}
	}
}
