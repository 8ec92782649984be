/*
 * Tests the method management controller's menu and toolbar entries and its cancel command. The
 * test class is its own logger, so any error the controller reports lands in _errors, which the
 * cancel test checks. TempFolder builds the file trees behind the service clients in both test
 * files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brimerel.Xcalibur.Common.Models.GhMethodDownload.Model;
using Brimerel.Xcalibur.Service.Contracts.Common.Client;
using BrimerelFisher.UXLibrary.Common.Logging;
using BrimerelFisher.Xcalibur.Framework.UI;
using BrimerelFisher.Xcalibur.Framework.UI.Menu;
using BrimerelFisher.Xcalibur.Framework.UI.ToolBar;
using BrimerelFisher.Xcalibur.MethodManagement.Parts.Controllers;
using Xunit;

namespace Tests
{
	public class MethodManagementGhControllerTests : ILogger
	{
		private readonly ApplicationController _application = new ApplicationController();
		private readonly List<object> _errors = new List<object>();

		void ILogger.LogError(string message) => _errors.Add(message);

		void ILogger.LogError(Exception exception) => _errors.Add(exception);

		private MethodManagementGhController CreateController() => new MethodManagementGhController(null,
			new ToolBarService(), new MenuService(), null, null, null, _application, this);

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void EntriesAreHiddenUntilInitializedThenFollowTheFlag(bool show)
		{
			// The flag is set before the controller is built, yet the entries stay hidden until
			// the initialized event is raised.
			_application.SystemModel.ClientFeatures.ShowGhDownloadIcons = show;
			var controller = CreateController();
			var action = Assert.IsType<MenuGroupItem>(Assert.Single(controller.MenuItems));
			bool[] Visible() => controller.ToolBarItems.Select(item => item.IsVisible)
				.Concat(action.Items.Select(item => item.IsVisible)).ToArray();
			// Four entries are expected in total across the toolbar items and the single group's
			// children.
			Assert.Equal(new[] { false, false, false, false }, Visible());

			_application.RaiseApplicationInitialized();
			Assert.Equal(new[] { show, show, show, show }, Visible());
		}

		[Fact]
		public async Task CancelCommandCancelsTheGivenSessionAndNothingWithoutOne()
		{
			var client = new ServiceClientHelper(TempFolder.Create("Available/a.meth")).GetGhMethodDownloadClient();
			var completed = new TaskCompletionSource<string>();
			var cancelled = new List<string>();
			// TrySetResult tolerates repeated completion events, and the awaited result supplies a
			// real session id for the command.
			client.GhMethodDownloadSessionCompletedEventRaised += (sender, e) => completed.TrySetResult(e.SessionId);
			client.GhMethodDownloadSessionCancelledEventRaised += (sender, e) => cancelled.Add(e.SessionId);
			await client.StartDownloadSession(new Dictionary<string, GhMatchedMethodTemplate>());
			var sessionId = await completed.Task;
			var controller = CreateController();
			controller.InitClient(client);

			// A null parameter must neither cancel anything nor be logged as an error.
			controller.CancelCommand.Execute(null);
			Assert.Empty(cancelled);
			Assert.Empty(_errors);

			controller.CancelCommand.Execute(sessionId);
			Assert.Equal(new[] { sessionId }, cancelled);
			// After the cancel, the client's status is expected to be Queued.
			Assert.Equal(GhMethodDownloadSessionState.Queued, (await client.GetStatus()).State);
		}
	}

	internal static class TempFolder
	{
		// A new folder holding the given files, each with its own name as content.
		public static string Create(params string[] files)
		{
			// A random name keeps folders from separate calls apart.
			var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			foreach (var file in files)
			{
				// Creating the parent first lets names such as Available/a.meth produce nested
				// folders.
				Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, file)));
				File.WriteAllText(Path.Combine(folder, file), file);
			}

			return folder;
		}
	}
}
