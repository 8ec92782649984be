namespace BrimerelFisher.Xcalibur.Localization
{
	/// <summary>
	/// Strings of the method management parts; {0} is the Gateshead display name.
	/// </summary>
	public static class MethodManagement
	{
		/// <summary>Download button tooltip.</summary>
		public const string GHFactoryUpdateTitle = "Download new {0} methods";

		/// <summary>Manual update button tooltip.</summary>
		public const string GhManualDownload = "Update {0} methods from a file";

		/// <summary>Download menu entry.</summary>
		public const string DownloadActionDisplayName = "Download New {0} Methods...";

		/// <summary>Manual update menu entry.</summary>
		public const string ManualUpdateActionDisplayName = "Update {0} Methods from File...";

		/// <summary>Asks to start a download.</summary>
		public const string DownloadMessage = "Download the selected {0} methods now?";

		/// <summary>Asks to start a manual update.</summary>
		public const string ManualUpdateMessage = "Install the selected {0} methods from the file now?";

		/// <summary>Methods installed.</summary>
		public const string DownloadComplete = "The methods were installed.";

		/// <summary>Download cancelled.</summary>
		public const string DownloadCancel = "The method download was cancelled.";

		/// <summary>Download failed; asks to retry.</summary>
		public const string GhDownloadTimedOut = "The method download failed. Try again?";

		/// <summary>A failed download is being cleaned up.</summary>
		public const string GhDownloadCleanUp = "The last download failed and is being cleaned up. Try again later.";

		/// <summary>Nothing new to offer.</summary>
		public const string GhNoNewMethodsForConfig = "There are no new methods for this configuration.";

		/// <summary>Error ids 1000 to 1199.</summary>
		public const string GhXcalServiceErrror = "The method service reported an error.";

		/// <summary>Error ids 1200 to 1299.</summary>
		public const string GhNoInternetCloudServiceError = "The method service cannot reach the cloud. Check the internet connection.";

		/// <summary>Error id 1300.</summary>
		public const string GhNoInternetAgentNotConnectedTfc = "The connection agent is not connected.";

		/// <summary>Error ids 1301 to 1399.</summary>
		public const string GhNoInternetAgentServiceError = "The connection agent reported an error.";
	}
}
