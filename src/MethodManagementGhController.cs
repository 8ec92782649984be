/*
 * Connects a remote method-download client to toolbar and menu commands, modal selection dialogs
 * and a modeless progress dialog. The server flow checks the session status, lets the user pick
 * templates, asks for confirmation and starts a session. Its outcome then arrives through four
 * client events, whose handlers close the progress dialog and show messages through
 * WpfUtils.SafeInvoke. The manual flow takes a user-chosen zip file through the same selection
 * dialog and awaits the update directly. _isManualUpdate is set by each command before
 * CheckNewMethodComponents reads it, and all four items stay hidden until ApplicationInitialized
 * applies the feature flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Configuration;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using BrimerelFisher.UXLibrary.Common.Logging;
using BrimerelFisher.UXLibrary.Common.Services;
using Brimerel.Xcalibur.Common.Models;
using Brimerel.Xcalibur.Common.Models.Exceptions;
using Brimerel.Xcalibur.Common.Models.GhMethodDownload.Events;
using Brimerel.Xcalibur.Common.Models.GhMethodDownload.Model;
using BrimerelFisher.Xcalibur.Service.Contract.Services;
using Brimerel.Xcalibur.Service.Contracts.Common.Client;
using BrimerelFisher.Xcalibur.Framework.UI;
using BrimerelFisher.Xcalibur.Framework.UI.Dialog;
using BrimerelFisher.Xcalibur.Framework.UI.Menu;
using BrimerelFisher.Xcalibur.Framework.UI.ToolBar;
using BrimerelFisher.Xcalibur.Framework.UI.Utilities;
using BrimerelFisher.Xcalibur.Framework.UI.ViewModel;
using BrimerelFisher.Xcalibur.Localization;
using BrimerelFisher.Xcalibur.MethodManagement.Contracts.Controllers;
using BrimerelFisher.Xcalibur.MethodManagement.Parts.ViewModels;
using BrimerelFisher.Xcalibur.Utilities;

namespace BrimerelFisher.Xcalibur.MethodManagement.Parts.Controllers
{
	using MethodManagement = BrimerelFisher.Xcalibur.Localization.MethodManagement;

	/// <summary>
	/// MEF exports this under the controller interface, and the importing constructor below
	/// receives the services.
	/// </summary>
	[Export(typeof(IMethodManagementGhController))]
	class MethodManagementGhController : IMethodManagementGhController, IDisposable
	{
		private readonly IMessageBoxService _messageBoxService;
		private readonly IToolBarService _toolBarService;
		private readonly IMenuService _menuService;
		private readonly IViewModelFactory _viewModelFactory;
		/// <summary>
		/// Not readonly, because InitClient replaces it and Dispose sets it to null.
		/// </summary>
		private IGhMethodDownloadClient _methodDownloadClient;
		private readonly IApplicationControllerBase _applicationController;
		private readonly IModelessDialogService _modelessDialogService;
		private readonly IModalDialogService _modalDialogService;
		private readonly ILogger _logger;

		/// <summary>
		/// Set by ShowProgressDialog and cleared by CloseProgressDialog. DownloadProgressChanged
		/// ignores progress while it is null.
		/// </summary>
		private DownloadDialogViewModel _downloadProgressViewModel;
		private DownloadManualMessageBoxViewModel _downloadManualViewModel;

		private IToolBarItemBase _downloadToolbarItem;
		private IToolBarItemBase _manualUpdateToolbarItem;
		private IMenuItemBase _downloadMenuItem;
		private IMenuItemBase _manualUpdateMenuItem;

		/// <summary>
		/// Session id from the most recent progress event. CancelCommandExecute falls back to it
		/// when it is given no id.
		/// </summary>
		private string _progressEventSessionId;

		/// <summary>
		/// Tells CheckNewMethodComponents whether to set up the selection dialog for a zip file or
		/// for the server.
		/// </summary>
		private bool _isManualUpdate;

		/// <summary>
		/// Command for downloading
		/// </summary>
		public ICommand DownloadCommand { get; }

		/// <summary>
		/// Command for manual update
		/// </summary>
		public ICommand ManualUpdateCommand { get; }

		/// <summary>
		/// Command for cancel
		/// </summary>
		public ICommand CancelCommand { get; }

		/// <summary>
		/// Command for retry
		/// </summary>
		public ICommand RetryCommand { get; }

		/// <summary>
		/// Manual download zip file
		/// </summary>
		public string ManualZipFile { get; set; }

		/// <summary>
		/// The commands are built before CreateToolbar and CreateMenubar because the items copy the
		/// command references when they are created. If the order were reversed, the items would
		/// hold null commands.
		/// </summary>
		[ImportingConstructor]
		public MethodManagementGhController(IViewModelFactory viewModelFactory,
			IToolBarService toolbarService,
			IMenuService menuService,
			IMessageBoxService messageBoxService,
			IModelessDialogService modelessDialogService,
			IModalDialogService modalDialogService,
			IApplicationControllerBase applicationController,
			ILogger logger)
		{
			_messageBoxService = messageBoxService;
			_modelessDialogService = modelessDialogService;
			_modalDialogService = modalDialogService;
			_toolBarService = toolbarService;
			_menuService = menuService;
			_applicationController = applicationController;
			// Visibility is decided later, when the application reports that it is initialized,
			// because the feature flag is read from the system model at that point.
			_applicationController.ApplicationInitialized += ApplicationInitialized;
			_viewModelFactory = viewModelFactory;
			_logger = logger;

			DownloadCommand = new AsyncCommand(DownloadCommandExecute);
			ManualUpdateCommand = new AsyncCommand(ManualUpdateCommandExecute);
			RetryCommand = new AsyncCommand<string>(RetryCommandExecute);
			CancelCommand = new AsyncCommand<string>(CancelCommandExecute);

			// Connects to the service and subscribes to its session events before any command can
			// run.
			InitClient();
			CreateToolbar();
			CreateMenubar();
		}

		/// <summary>
		/// Calls Dispose first so that handlers on any previous client are removed; otherwise one
		/// event would be handled twice. With no argument, the client is built from the
		/// "XcalServiceUri" app setting.
		/// </summary>
		internal void InitClient(IGhMethodDownloadClient client = null)
		{
			Dispose();

			// use for mock service during UI testing
			if (client == null)
			{
				var serviceClientHelper = new ServiceClientHelper(ConfigurationManager.AppSettings["XcalServiceUri"]);
				_methodDownloadClient = serviceClientHelper.GetGhMethodDownloadClient();
			}
			else
			{
				_methodDownloadClient = client;
			}

			// The four handlers can run off the UI thread, so each one sends its UI work through
			// WpfUtils.SafeInvoke.
			_methodDownloadClient.GhMethodDownloadSessionProgressEventRaised += DownloadProgressChanged;
			_methodDownloadClient.GhMethodDownloadSessionCompletedEventRaised += DownloadProgressCompleted;
			_methodDownloadClient.GhMethodDownloadSessionErrorEventRaised += DownloadSessionErrorEventRaised;
			_methodDownloadClient.GhMethodDownloadSessionCancelledEventRaised += DownloadSessionCancelledEventRaised;
		}

		public IList<ToolBarCommandItem> ToolBarItems { get; private set; }

		public IList<IMenuItemBase> MenuItems { get; private set; }

		#region Toolbar, action and utiltity menu setup

		/// <summary>
		/// Both toolbar items start hidden. Their fields are kept so that ApplicationInitialized
		/// can show them later.
		/// </summary>
		private void CreateToolbar()
		{
			var downloadItem = _toolBarService.CreateToolBarCommandItem();
			downloadItem.DisplayName =
				string.Format(MethodManagement.GHFactoryUpdateTitle, DialogStrings.GatesheadDisplayName);
			downloadItem.RegularImageSource = "/BrimerelFisher.Xcalibur.MethodManagement.Parts;component/Resources/Images/Toolbar_Download.png";
			downloadItem.LargeImageSource = "/BrimerelFisher.Xcalibur.MethodManagement.Parts;component/Resources/Images/Toolbar_Download_Large.png";
			downloadItem.Command = DownloadCommand;
			downloadItem.IsVisible = false;
			_downloadToolbarItem = downloadItem;


            var manualUpdateItem = _toolBarService.CreateToolBarCommandItem();
			manualUpdateItem.DisplayName =
				string.Format(MethodManagement.GhManualDownload, DialogStrings.GatesheadDisplayName);
			manualUpdateItem.RegularImageSource = "/BrimerelFisher.Xcalibur.MethodManagement.Parts;component/Resources/Images/Toolbar_ManualUpdate.png";
			manualUpdateItem.LargeImageSource = "/BrimerelFisher.Xcalibur.MethodManagement.Parts;component/Resources/Images/Toolbar_ManualUpdate_Large.png";
			manualUpdateItem.Command = ManualUpdateCommand;
			manualUpdateItem.IsVisible = false;
			_manualUpdateToolbarItem = manualUpdateItem;

			// The download item comes first, then the manual update item.
			ToolBarItems = new[] { downloadItem, manualUpdateItem };
		}

		private void CreateMenubar()
		{
			// A new list is created before BuildActionMenu adds the root Action group to it.
			MenuItems = new List<IMenuItemBase>();
			BuildActionMenu();
		}

		/// <summary>
		/// Setup main menu action for download
		/// </summary>
		private void BuildActionMenu()
		{
			// Create main Action headings
			var rootMenuGroupItem = _menuService.CreateMenuGroupItem();
			rootMenuGroupItem.DisplayName = CommandStrings.Action_TopMenu_MenuLabel;
			MenuItems.Add(rootMenuGroupItem);

			var downloadItem = _menuService.CreateMenuCommandItem();
			downloadItem.DisplayName =
				string.Format(MethodManagement.DownloadActionDisplayName, DialogStrings.GatesheadDisplayName);
			downloadItem.Command = DownloadCommand;
			// Both action items use the same Order value of 2000.
			downloadItem.Order = 2000;
			// Hidden like the toolbar items until ApplicationInitialized applies the flag.
			downloadItem.IsVisible = false;
			rootMenuGroupItem.AddMenuItem(downloadItem);
			_downloadMenuItem = downloadItem;

			var manualUpdateItem = _menuService.CreateMenuCommandItem();
			manualUpdateItem.DisplayName =
				string.Format(MethodManagement.ManualUpdateActionDisplayName, DialogStrings.GatesheadDisplayName);
			manualUpdateItem.Command = ManualUpdateCommand;
			manualUpdateItem.Order = 2000;
			manualUpdateItem.IsVisible = false;
			rootMenuGroupItem.AddMenuItem(manualUpdateItem);
			_manualUpdateMenuItem = manualUpdateItem;
		}

		#endregion

		#region download function

		/// <summary>
		/// Manual download method
		/// </summary>
		/// <returns></returns>
		private async Task ManualUpdateCommandExecute()
		{
			// Set before the dialogs open so that CheckNewMethodComponents configures the
			// selection view model for the zip file.
			_isManualUpdate = true;

			_downloadManualViewModel = _viewModelFactory.GetOrCreateViewModel<DownloadManualMessageBoxViewModel>();
			// A null dialog result converts to false, so closing the dialog without confirming
			// does nothing.
			if (Convert.ToBoolean(_modalDialogService.ShowModalDialog(_downloadManualViewModel,
				    new WindowOptions { IsUserClosable = true, IsUserSizable = true })))
			{
				ManualZipFile = _downloadManualViewModel.SelectedFilePath;

				// A blank path ends the command quietly, without an error.
				if (!string.IsNullOrWhiteSpace(ManualZipFile))
				{
					try
					{
						Dictionary<string, GhMatchedMethodTemplate> selected = await CheckNewMethodComponents();

						// A null result means either that no templates were found (a message was
						// already shown) or that the selection was cancelled.
						if (selected != null)
						{
							using (new OverrideCursor(Cursors.Wait))
							{
								await PerformManualUpdate(selected);
							}
						}
					}
					catch (XcsWebClientIdException xcsWebClientIdException)
					{
						// Maps the service error id to a localized message. The log gets both that
						// message and the full exception.
						var message = GetErrorMessage(xcsWebClientIdException.ErrorId, xcsWebClientIdException.Message);
						_logger.LogError(message);
						_logger.LogError(xcsWebClientIdException);
						_messageBoxService.Show(message, AppStrings.ApplicationTitle, MessageBoxButton.OK,
							MessageBoxImage.Error);
					}
					catch (Exception ex)
					{
						_logger.LogError(ex);
						_messageBoxService.Show(ex.Message, AppStrings.ApplicationTitle, MessageBoxButton.OK,
							MessageBoxImage.Error);
					}
				}
			}
		}

		/// <summary>
		/// Download command execute
		/// </summary>
		/// <returns></returns>
		private async Task DownloadCommandExecute()
		{
			try
			{
				// A null status ends the command without any message.
				GhMethodDownloadSessionStatus downloadStatus = await CheckDownloadStatus();
				if (downloadStatus == null)
				{
					return;
				}

				// If a session is already running, the progress dialog is reopened instead of
				// starting a second session. The existing view model is reused if one is held.
				if (downloadStatus.State == GhMethodDownloadSessionState.Active)
				{
					ShowProgressDialog();
					return;
				}

				// Only Queued or Completed sessions can start a new download. Any other state
				// shows the clean-up notice.
				if (downloadStatus.State != GhMethodDownloadSessionState.Queued &&
				    downloadStatus.State != GhMethodDownloadSessionState.Completed)
				{
					_messageBoxService.Show(MethodManagement.GhDownloadCleanUp, AppStrings.ApplicationTitle, MessageBoxButton.OK,
						MessageBoxImage.Information);
					return;
				}

				_isManualUpdate = false;

				// Cleared so that the selection dialog is set up for the server and not for a zip
				// file left over from an earlier manual update.
				Dictionary<string, GhMatchedMethodTemplate> selected = await CheckNewMethodComponents();
				if (selected != null)
				{
					await PerformDownload(downloadStatus, selected);
				}
			}
			catch (XcsWebClientIdException xcsWebClientIdException)
			{
				var message = GetErrorMessage(xcsWebClientIdException.ErrorId, xcsWebClientIdException.Message);
				_logger.LogError(message);
				_logger.LogError(xcsWebClientIdException);
				_messageBoxService.Show(message, AppStrings.ApplicationTitle, MessageBoxButton.OK,
					MessageBoxImage.Error);
			}
			catch (Exception ex)
			{
				_logger.LogError(ex);
				_messageBoxService.Show(ex.Message, AppStrings.ApplicationTitle, MessageBoxButton.OK,
					MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Check status
		/// </summary>
		/// <returns></returns>
		private async Task<GhMethodDownloadSessionStatus> CheckDownloadStatus()
		{
			using (new OverrideCursor(Cursors.Wait))
			{
				return await _methodDownloadClient.GetStatus();
			}
		}

		/// <summary>
		/// Check new methods
		/// </summary>
		/// <returns></returns>
		private async Task<Dictionary<string, GhMatchedMethodTemplate>> CheckNewMethodComponents()
		{
			// Gets the view model from the factory, which may return one that was used before.
			// That is why both modes write their settings before Initialize runs.
			var downloadSelectionViewModel =
				_viewModelFactory.GetOrCreateViewModel<DownloadSelectionDialogViewModel>();

			if (_isManualUpdate)
			{
				downloadSelectionViewModel.IsManual = true;
				downloadSelectionViewModel.ManualZipFilepath = ManualZipFile;
			}

			using (new OverrideCursor(Cursors.Wait))
			{
				await downloadSelectionViewModel.Initialize(_methodDownloadClient);
			}

			// With nothing to offer, the user sees an information message, and null tells both
			// callers to stop.
			if (downloadSelectionViewModel.Templates.Count == 0)
			{
				_messageBoxService.Show(MethodManagement.GhNoNewMethodsForConfig, AppStrings.ApplicationTitle, MessageBoxButton.OK,
					MessageBoxImage.Information);
				return null;
			}

			if (Convert.ToBoolean(_modalDialogService.ShowModalDialog(downloadSelectionViewModel,
				    new WindowOptions { IsUserClosable = true, IsUserSizable = true })))
			{
				// Only a confirmed dialog returns a selection. Cancelling falls through and
				// returns null.
				return downloadSelectionViewModel.GetSelectedTemplates();
			}

			return null;
		}

		/// <summary>
		/// perform download
		/// </summary>
		/// <param name="currentStatus"></param>
		/// <param name="selected"></param>
		/// <returns></returns>
		private async Task PerformDownload(GhMethodDownloadSessionStatus currentStatus, Dictionary<string, GhMatchedMethodTemplate> selected)
		{
			// Repeats the filter in DownloadCommandExecute. For the call shown there it is always
			// true, because that caller returns early for every other state.
			if (currentStatus.State == GhMethodDownloadSessionState.Completed ||
			    currentStatus.State == GhMethodDownloadSessionState.Queued)
			{
				string downloadMessage =
					string.Format(MethodManagement.DownloadMessage, DialogStrings.GatesheadDisplayName);
				if (_messageBoxService.Show(downloadMessage, AppStrings.ApplicationTitle,
					    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
				{
					// A new progress view model is shown before the session starts, so progress
					// events that arrive right away find a non-null view model to update.
					ShowProgressDialog(true);
					await _methodDownloadClient.StartDownloadSession(selected).ConfigureAwait(false);
				}
			}
		}

		/// <summary>
		/// Manual update
		/// </summary>
		/// <param name="selected"></param>
		/// <returns></returns>
		private async Task PerformManualUpdate(Dictionary<string, GhMatchedMethodTemplate> selected)
		{
			// Runs while the wait cursor set by ManualUpdateCommandExecute is still active.
			string manualMessage =
				string.Format(MethodManagement.ManualUpdateMessage, DialogStrings.GatesheadDisplayName);
			if (_messageBoxService.Show(manualMessage, AppStrings.ApplicationTitle,
				    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				// The completion message for a manual update is shown here directly; no session
				// events are raised for this path. The await resumes on the UI thread for it.
				await _methodDownloadClient.StartLatestTemplatesUpdate(selected);
				_messageBoxService.Show(MethodManagement.DownloadComplete, AppStrings.ApplicationTitle, MessageBoxButton.OK,
					MessageBoxImage.Information);
			}
		}

		/// <summary>
		/// Maps error id ranges to messages. For example, 1150 gives the service error, 1250 the
		/// cloud error, 1300 exactly the agent-not-connected error, and 1301 to 1399 the agent
		/// service error. Ids outside 1000 to 1399, such as 999 or 1400, fall through to the last
		/// line.
		/// </summary>
		private string GetErrorMessage(int errorId, string message)
		{
			if (errorId is >= 1000 and < 1200)
			{
				return MethodManagement.GhXcalServiceErrror;
			}

			if (errorId is >= 1200 and < 1300)
			{
				return MethodManagement.GhNoInternetCloudServiceError;
			}

			if (errorId is >= 1300 and < 1400)
			{
				if (errorId == 1300)
				{
					return MethodManagement.GhNoInternetAgentNotConnectedTfc;
				}
				return MethodManagement.GhNoInternetAgentServiceError;
			}

			// Unmapped ids keep the raw id and the exception message, so the log and the user both
			// see them.
			return $"Unknown error - id : {errorId}, message: {message}";
		}

		/// <summary>
		/// With newDialog true, a view model is always fetched again. Otherwise it is fetched only
		/// when none is held. Showing the dialog goes through SafeInvoke because
		/// RetryCommandExecute can run from an event handler.
		/// </summary>
		private void ShowProgressDialog(bool newDialog = false)
		{
			if (newDialog || _downloadProgressViewModel == null)
			{
				_downloadProgressViewModel = _viewModelFactory.GetOrCreateViewModel<DownloadDialogViewModel>();
			}

			WpfUtils.SafeInvoke(() =>
			{
				_modelessDialogService.ShowModelessDialog(_downloadProgressViewModel);
			});
		}

		/// <summary>
		/// The field is cleared together with the close, so DownloadProgressChanged stops writing
		/// to a dialog that has been closed.
		/// </summary>
		private void CloseProgressDialog()
		{
			WpfUtils.SafeInvoke(() =>
			{
				_downloadProgressViewModel?.Close();
				_downloadProgressViewModel = null;
			});
		}

		/// <summary>
		/// An empty id falls back to the last session seen in progress events. If neither id
		/// exists, nothing is sent.
		/// </summary>
		private async Task CancelCommandExecute(string sessionId)
		{
			if (string.IsNullOrWhiteSpace(sessionId))
			{
				if (string.IsNullOrWhiteSpace(_progressEventSessionId))
				{
					return;
				}
				else
				{
					sessionId = _progressEventSessionId;
				}
			}

			try
			{
				// A failed cancel is only logged, and no message box is shown.
				await _methodDownloadClient.CancelDownloadSession(sessionId).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				_logger.LogError(ex);
			}
		}

		/// <summary>
		/// The error handler has already cleared the view model, so this call usually shows a new
		/// progress dialog before the retry is sent. Retry failures are only logged.
		/// </summary>
		private async Task RetryCommandExecute(string sessionId)
		{
			 ShowProgressDialog();
			try
			{
				await _methodDownloadClient.RetryDownloadSession(sessionId).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				_logger.LogError(ex);
			}
		}

		private void DownloadProgressCompleted(object sender,
			GhMethodDownloadSessionCompletedEventArgs eventArg)
		{
			// Close gh update progress dialog
			CloseProgressDialog();
			// Lets the dialog close finish before the modal message box blocks.
			WpfUtils.DoEvents();

            WpfUtils.SafeInvoke(() =>
			{
				// Show download completed message
				_messageBoxService.Show(MethodManagement.DownloadComplete, AppStrings.ApplicationTitle, MessageBoxButton.OK,
					MessageBoxImage.Information);
			});
		}

		private void DownloadProgressChanged(object sender,
			GhMethodDownloadSessionProgressEventArgs eventArg)
		{
			// Progress is recorded only while a progress dialog is open. That includes the session
			// id used later by a cancel with no id.
			if (_downloadProgressViewModel != null)
			{
				_progressEventSessionId = eventArg.SessionId;
				_downloadProgressViewModel.Progress = eventArg.PercentageComplete;
			}
		}

		/// <summary>
		/// Logs the error, closes the progress dialog and asks whether to retry. Yes retries the
		/// session; any other result, including None when no box was shown, cancels it.
		/// </summary>
		private void DownloadSessionErrorEventRaised(object sender, GhMethodDownloadSessionErrorEventArgs e)
		{
			_logger.LogError("Method download error: " +
			                 $"{e.Message}, Session Id = {e.SessionId}, Name = {e.Name}");

			// Close progress dialog
			CloseProgressDialog();
			WpfUtils.DoEvents();

            var result = MessageBoxResult.None;

            // The result is captured inside the callback so the Yes/No choice can be read after
            // the call returns.
            WpfUtils.SafeInvoke(() =>
            {
                result = _messageBoxService.Show(MethodManagement.GhDownloadTimedOut, AppStrings.ApplicationTitle,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question);
            });
			WpfUtils.DoEvents();

			if (result == MessageBoxResult.Yes)
			{
				// The command is started without being awaited. Its own try/catch logs any
				// failure.
				RetryCommand.Execute(e.SessionId);
			}
			else
			{
				CancelCommand.Execute(e.SessionId);
			}
		}

		/// <summary>
		/// Closes the progress dialog, lets the close finish, and then tells the user that the
		/// download was cancelled.
		/// </summary>
		private void DownloadSessionCancelledEventRaised(object sender, GhMethodDownloadSessionCancelledEventArgs e)
		{
			// Close progress dialog
			CloseProgressDialog();
			WpfUtils.DoEvents();

            WpfUtils.SafeInvoke(() =>
			{
				_messageBoxService.Show(MethodManagement.DownloadCancel, AppStrings.ApplicationTitle, MessageBoxButton.OK, MessageBoxImage.Information);
			});
		}

		private void ApplicationInitialized(object sender, EventArgs e)
		{
			// One feature flag controls the visibility of all four items, on both the toolbar and
			// the menu.
			var showIcons = _applicationController.SystemModel.ClientFeatures.ShowGhDownloadIcons;

			_downloadToolbarItem.IsVisible = showIcons;
			_downloadMenuItem.IsVisible = showIcons;
			_manualUpdateToolbarItem.IsVisible = showIcons;
			_manualUpdateMenuItem.IsVisible = showIcons;
		}

		/// <summary>
		/// Removes the four event handlers and drops the client. InitClient also calls this before
		/// it attaches a new client.
		/// </summary>
		public void Dispose()
		{
			if (_methodDownloadClient != null)
			{
				// un-subscribes the methodDownloadClient for service events
				_methodDownloadClient.GhMethodDownloadSessionProgressEventRaised -= DownloadProgressChanged;
				_methodDownloadClient.GhMethodDownloadSessionCompletedEventRaised -= DownloadProgressCompleted;
				_methodDownloadClient.GhMethodDownloadSessionErrorEventRaised -= DownloadSessionErrorEventRaised;
				_methodDownloadClient.GhMethodDownloadSessionCancelledEventRaised -= DownloadSessionCancelledEventRaised;
			}

			_methodDownloadClient = null;
		}		

		#endregion
	}
}
