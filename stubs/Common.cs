// Stand-in for the host application's shared libraries: logging, message boxes, commands
// and the host's own strings.
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace BrimerelFisher.UXLibrary.Common.Logging
{
	/// <summary>The host's log.</summary>
	public interface ILogger
	{
		/// <summary>Logs an error message.</summary>
		void LogError(string message);

		/// <summary>Logs an exception.</summary>
		void LogError(Exception exception);
	}

	/// <summary>Logger that writes to the trace listeners.</summary>
	[Export(typeof(ILogger))]
	public class TraceLogger : ILogger
	{
		public void LogError(string message) => Trace.TraceError(message);

		public void LogError(Exception exception) => Trace.TraceError(exception.ToString());
	}
}

namespace BrimerelFisher.UXLibrary.Common.Services
{
	/// <summary>Shows message boxes.</summary>
	public interface IMessageBoxService
	{
		/// <summary>Shows a message and returns the button pressed.</summary>
		MessageBoxResult Show(string message, string caption, MessageBoxButton button,
			MessageBoxImage image = MessageBoxImage.None);
	}

	/// <summary>WPF's message box.</summary>
	[Export(typeof(IMessageBoxService))]
	public class MessageBoxService : IMessageBoxService
	{
		public MessageBoxResult Show(string message, string caption, MessageBoxButton button,
			MessageBoxImage image = MessageBoxImage.None) => MessageBox.Show(message, caption, button, image);
	}
}

namespace BrimerelFisher.Xcalibur.Utilities
{
	/// <summary>Command whose Execute runs an asynchronous function with the command parameter.</summary>
	public class AsyncCommand<T> : ICommand
	{
		private readonly Func<T, Task> _execute;

		public AsyncCommand(Func<T, Task> execute)
		{
			_execute = execute;
		}

		public event EventHandler CanExecuteChanged { add { } remove { } }

		public bool CanExecute(object parameter) => true;

		public async void Execute(object parameter) => await _execute((T)parameter);
	}

	/// <summary>Command whose Execute runs an asynchronous function.</summary>
	public class AsyncCommand : AsyncCommand<object>
	{
		public AsyncCommand(Func<Task> execute) : base(parameter => execute())
		{
		}
	}
}

namespace BrimerelFisher.Xcalibur.Localization
{
	/// <summary>Strings of the host's dialogs.</summary>
	public static class DialogStrings
	{
		/// <summary>Display name of the Gateshead method library.</summary>
		public const string GatesheadDisplayName = "Gateshead";
	}

	/// <summary>Strings of the host application.</summary>
	public static class AppStrings
	{
		/// <summary>Caption of the host's windows and message boxes.</summary>
		public const string ApplicationTitle = "Method Editor";
	}

	/// <summary>Strings of the host's commands.</summary>
	public static class CommandStrings
	{
		/// <summary>Label of the Action menu.</summary>
		public const string Action_TopMenu_MenuLabel = "_Action";
	}
}
