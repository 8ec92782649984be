/*
 * Composes the method management parts with the host framework in a MEF container and raises the
 * host's initialized event. It then turns the controller's toolbar and menu entries into WPF
 * controls in one window, reading each entry's visibility once.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using BrimerelFisher.Xcalibur.Framework.UI;
using BrimerelFisher.Xcalibur.Framework.UI.Menu;
using BrimerelFisher.Xcalibur.Localization;
using BrimerelFisher.Xcalibur.MethodManagement.Contracts.Controllers;

namespace Example
{
	/// <summary>
	/// The host's part that starts the method editor with the Gateshead download entries.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Composes the parts and shows their toolbar and Action menu.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			var application = new Application();
			var container = new CompositionContainer(new AggregateCatalog(
				new AssemblyCatalog(typeof(IMethodManagementGhController).Assembly),
				new AssemblyCatalog(typeof(IApplicationControllerBase).Assembly)));
			// ViewModelFactory imports an ExportProvider, so the container registers itself to
			// satisfy that import.
			container.ComposeExportedValue<ExportProvider>(container);
			// The controller is composed before the event is raised, so parts that subscribe to it
			// already exist when it fires.
			var controller = container.GetExportedValue<IMethodManagementGhController>();
			((ApplicationController)container.GetExportedValue<IApplicationControllerBase>()).RaiseApplicationInitialized();

			var toolBar = new ToolBar();
			foreach (var item in controller.ToolBarItems)
			{
				// The image path is appended to the application pack URI root, so it must start
				// with a slash.
				toolBar.Items.Add(new Button
				{
					Content = new Image { Source = new BitmapImage(new Uri("pack://application:,,," + item.RegularImageSource)), Width = 16 },
					ToolTip = item.DisplayName,
					Command = item.Command,
					Visibility = Show(item.IsVisible)
				});
			}

			var menu = new Menu();
			// Each top-level entry is cast to MenuGroupItem and each child to MenuCommandItem; an
			// entry of any other type throws here.
			foreach (MenuGroupItem group in controller.MenuItems)
			{
				var heading = new MenuItem { Header = group.DisplayName };
				foreach (MenuCommandItem item in group.Items)
				{
					heading.Items.Add(new MenuItem
					{
						Header = item.DisplayName,
						Command = item.Command,
						Visibility = Show(item.IsVisible)
					});
				}

				menu.Items.Add(heading);
			}

			application.Run(new Window
			{
				Title = AppStrings.ApplicationTitle,
				Width = 500,
				Height = 300,
				Content = new StackPanel { Children = { menu, toolBar } }
			});
		}

		/// <summary>
		/// Collapsed rather than Hidden, so hidden entries leave no gap.
		/// </summary>
		private static Visibility Show(bool visible) => visible ? Visibility.Visible : Visibility.Collapsed;
	}
}
