// Stand-in for the host application's UI framework: the application controller, toolbar,
// menu, dialog and view model services that the method editor hands to its parts.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Brimerel.Xcalibur.Common.Models;
using BrimerelFisher.Xcalibur.Framework.UI.ViewModel;
using BrimerelFisher.Xcalibur.Localization;

namespace Brimerel.Xcalibur.Common.Models
{
	/// <summary>The features this client may show.</summary>
	public class ClientFeatures
	{
		/// <summary>Whether the Gateshead download entries are shown.</summary>
		public bool ShowGhDownloadIcons { get; set; }
	}

	/// <summary>The system the client runs on.</summary>
	public class SystemModel
	{
		/// <summary>The features of this client.</summary>
		public ClientFeatures ClientFeatures { get; set; } = new ClientFeatures();
	}
}

namespace BrimerelFisher.Xcalibur.Framework.UI
{
	/// <summary>The host application's controller.</summary>
	public interface IApplicationControllerBase
	{
		/// <summary>Raised once the application is initialized.</summary>
		event EventHandler ApplicationInitialized;

		/// <summary>The system model, complete once the application is initialized.</summary>
		SystemModel SystemModel { get; }
	}

	/// <summary>Application controller whose feature flag comes from the ShowGhDownloadIcons appSetting.</summary>
	[Export(typeof(IApplicationControllerBase))]
	public class ApplicationController : IApplicationControllerBase
	{
		public event EventHandler ApplicationInitialized;

		public SystemModel SystemModel { get; } = new SystemModel();

		public ApplicationController()
		{
			bool.TryParse(ConfigurationManager.AppSettings["ShowGhDownloadIcons"], out var show);
			SystemModel.ClientFeatures.ShowGhDownloadIcons = show;
		}

		/// <summary>Called by the host when it has finished starting.</summary>
		public void RaiseApplicationInitialized() => ApplicationInitialized?.Invoke(this, EventArgs.Empty);
	}
}

namespace BrimerelFisher.Xcalibur.Framework.UI.ToolBar
{
	/// <summary>An item of the host's toolbar.</summary>
	public interface IToolBarItemBase
	{
		/// <summary>Whether the item is shown.</summary>
		bool IsVisible { get; set; }
	}

	/// <summary>A toolbar button that runs a command.</summary>
	public class ToolBarCommandItem : IToolBarItemBase
	{
		/// <summary>Tooltip text.</summary>
		public string DisplayName { get; set; }

		/// <summary>Pack URI of the small image.</summary>
		public string RegularImageSource { get; set; }

		/// <summary>Pack URI of the large image.</summary>
		public string LargeImageSource { get; set; }

		/// <summary>Command run by the button.</summary>
		public ICommand Command { get; set; }

		public bool IsVisible { get; set; } = true;
	}

	/// <summary>Creates toolbar items.</summary>
	public interface IToolBarService
	{
		/// <summary>Creates a command item.</summary>
		ToolBarCommandItem CreateToolBarCommandItem();
	}

	/// <summary>The host's toolbar service.</summary>
	[Export(typeof(IToolBarService))]
	public class ToolBarService : IToolBarService
	{
		public ToolBarCommandItem CreateToolBarCommandItem() => new ToolBarCommandItem();
	}
}

namespace BrimerelFisher.Xcalibur.Framework.UI.Menu
{
	/// <summary>An entry of the host's main menu.</summary>
	public interface IMenuItemBase
	{
		/// <summary>Text of the entry.</summary>
		string DisplayName { get; set; }

		/// <summary>Whether the entry is shown.</summary>
		bool IsVisible { get; set; }
	}

	/// <summary>A menu heading holding other entries.</summary>
	public class MenuGroupItem : IMenuItemBase
	{
		public string DisplayName { get; set; }

		public bool IsVisible { get; set; } = true;

		/// <summary>The entries under the heading.</summary>
		public IList<IMenuItemBase> Items { get; } = new List<IMenuItemBase>();

		/// <summary>Adds an entry under the heading.</summary>
		public void AddMenuItem(IMenuItemBase item) => Items.Add(item);
	}

	/// <summary>A menu entry that runs a command.</summary>
	public class MenuCommandItem : IMenuItemBase
	{
		public string DisplayName { get; set; }

		public bool IsVisible { get; set; } = true;

		/// <summary>Command run by the entry.</summary>
		public ICommand Command { get; set; }

		/// <summary>Position under its heading.</summary>
		public int Order { get; set; }
	}

	/// <summary>Creates menu entries.</summary>
	public interface IMenuService
	{
		/// <summary>Creates a heading.</summary>
		MenuGroupItem CreateMenuGroupItem();

		/// <summary>Creates a command entry.</summary>
		MenuCommandItem CreateMenuCommandItem();
	}

	/// <summary>The host's menu service.</summary>
	[Export(typeof(IMenuService))]
	public class MenuService : IMenuService
	{
		public MenuGroupItem CreateMenuGroupItem() => new MenuGroupItem();

		public MenuCommandItem CreateMenuCommandItem() => new MenuCommandItem();
	}
}

namespace BrimerelFisher.Xcalibur.Framework.UI.ViewModel
{
	/// <summary>Base of the view models shown in the host's dialogs.</summary>
	public abstract class ViewModelBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		internal event EventHandler CloseRequested;

		/// <summary>Closes the window that shows this view model.</summary>
		public void Close() => CloseRequested?.Invoke(this, EventArgs.Empty);

		/// <summary>Raises PropertyChanged.</summary>
		protected void OnPropertyChanged(string propertyName) =>
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}

	/// <summary>Hands out view models.</summary>
	public interface IViewModelFactory
	{
		/// <summary>Gets the view model from the container; a non-shared one is new each time.</summary>
		T GetOrCreateViewModel<T>();
	}

	/// <summary>View model factory over the host's MEF container.</summary>
	[Export(typeof(IViewModelFactory))]
	public class ViewModelFactory : IViewModelFactory
	{
		private readonly ExportProvider _exportProvider;

		[ImportingConstructor]
		public ViewModelFactory(ExportProvider exportProvider)
		{
			_exportProvider = exportProvider;
		}

		public T GetOrCreateViewModel<T>() => _exportProvider.GetExportedValue<T>();
	}
}

namespace BrimerelFisher.Xcalibur.Framework.UI.Dialog
{
	/// <summary>How a dialog window behaves.</summary>
	public class WindowOptions
	{
		/// <summary>Whether the user may close the window.</summary>
		public bool IsUserClosable { get; set; }

		/// <summary>Whether the user may resize the window.</summary>
		public bool IsUserSizable { get; set; }
	}

	/// <summary>Shows a view model's view in a modal window.</summary>
	public interface IModalDialogService
	{
		/// <summary>Shows the view with OK and Cancel; true for OK.</summary>
		bool? ShowModalDialog(object viewModel, WindowOptions options);
	}

	/// <summary>Shows a view model's view in a modeless window.</summary>
	public interface IModelessDialogService
	{
		/// <summary>Shows the view and returns at once.</summary>
		void ShowModelessDialog(object viewModel);
	}

	/// <summary>The host's dialog windows. The view is the view model's type with ViewModel replaced by View.</summary>
	[Export(typeof(IModalDialogService))]
	[Export(typeof(IModelessDialogService))]
	public class DialogService : IModalDialogService, IModelessDialogService
	{
		public bool? ShowModalDialog(object viewModel, WindowOptions options)
		{
			var window = CreateWindow(viewModel, options, out var content);
			var ok = new Button { Content = "OK", IsDefault = true, Width = 75 };
			ok.Click += (sender, e) => window.DialogResult = true;
			var buttons = new StackPanel
			{
				Orientation = Orientation.Horizontal,
				HorizontalAlignment = HorizontalAlignment.Right,
				Children = { ok, new Button { Content = "Cancel", IsCancel = true, Width = 75 } }
			};
			DockPanel.SetDock(buttons, Dock.Bottom);
			window.Content = new DockPanel { Children = { buttons, content } };
			return window.ShowDialog();
		}

		public void ShowModelessDialog(object viewModel)
		{
			var window = CreateWindow(viewModel, null, out var content);
			window.Content = content;
			window.Show();
		}

		private static Window CreateWindow(object viewModel, WindowOptions options, out FrameworkElement view)
		{
			var type = viewModel.GetType();
			view = (FrameworkElement)Activator.CreateInstance(type.Assembly.GetType(type.FullName.Replace("ViewModel", "View"), true));
			view.DataContext = viewModel;
			view.Margin = new Thickness(8);
			var window = new Window
			{
				Title = AppStrings.ApplicationTitle,
				SizeToContent = SizeToContent.WidthAndHeight,
				ResizeMode = options?.IsUserSizable == false ? ResizeMode.NoResize : ResizeMode.CanResize
			};
			var closedByViewModel = false;
			window.Closing += (sender, e) =>
				e.Cancel = options?.IsUserClosable == false && !closedByViewModel && window.DialogResult == null;
			if (viewModel is ViewModelBase closable)
			{
				EventHandler close = (sender, e) => window.Dispatcher.Invoke(() =>
				{
					closedByViewModel = true;
					window.Close();
				});
				closable.CloseRequested += close;
				window.Closed += (sender, e) => closable.CloseRequested -= close;
			}

			return window;
		}
	}
}

namespace BrimerelFisher.Xcalibur.Framework.UI.Utilities
{
	/// <summary>Helpers for the UI thread.</summary>
	public static class WpfUtils
	{
		/// <summary>Runs the action on the UI thread, or at once where there is no application.</summary>
		public static void SafeInvoke(Action action)
		{
			var dispatcher = Application.Current?.Dispatcher;
			if (dispatcher == null || dispatcher.CheckAccess())
			{
				action();
			}
			else
			{
				dispatcher.Invoke(action);
			}
		}

		/// <summary>Lets the UI thread process what is pending, such as closing a window.</summary>
		public static void DoEvents() =>
			Application.Current?.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
	}

	/// <summary>Sets the application's cursor until disposed.</summary>
	public sealed class OverrideCursor : IDisposable
	{
		private readonly Cursor _previous = Mouse.OverrideCursor;

		public OverrideCursor(Cursor cursor)
		{
			Mouse.OverrideCursor = cursor;
		}

		/// <summary>Restores the previous cursor.</summary>
		public void Dispose() => Mouse.OverrideCursor = _previous;
	}
}
