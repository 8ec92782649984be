// Stand-in for the method download service: a local folder (XcalServiceUri) whose Available/
// holds the templates on offer and Installed/ the instrument's methods.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Brimerel.Xcalibur.Common.Models.Exceptions;
using Brimerel.Xcalibur.Common.Models.GhMethodDownload.Events;
using Brimerel.Xcalibur.Common.Models.GhMethodDownload.Model;
using BrimerelFisher.Xcalibur.Service.Contract.Services;

namespace Brimerel.Xcalibur.Common.Models.Exceptions
{
	/// <summary>An error reported by the service, with its id.</summary>
	public class XcsWebClientIdException : Exception
	{
		public XcsWebClientIdException(int errorId, string message) : base(message)
		{
			ErrorId = errorId;
		}

		/// <summary>The service's error id.</summary>
		public int ErrorId { get; }
	}
}

namespace Brimerel.Xcalibur.Common.Models.GhMethodDownload.Model
{
	/// <summary>State of the download session.</summary>
	public enum GhMethodDownloadSessionState
	{
		Queued,
		Active,
		Completed,
		Error
	}

	/// <summary>Status of the download session.</summary>
	public class GhMethodDownloadSessionStatus
	{
		/// <summary>The session's state.</summary>
		public GhMethodDownloadSessionState State { get; set; }
	}

	/// <summary>A method template the service can install.</summary>
	public class GhMatchedMethodTemplate
	{
		/// <summary>The template's name: its file name, or its entry in a zip.</summary>
		public string Name { get; set; }

		/// <summary>Where the service takes it from: the template file, or the zip holding it.</summary>
		public string SourcePath { get; set; }
	}
}

namespace Brimerel.Xcalibur.Common.Models.GhMethodDownload.Events
{
	/// <summary>An event of a download session.</summary>
	public class GhMethodDownloadSessionEventArgs : EventArgs
	{
		/// <summary>The session's id.</summary>
		public string SessionId { get; set; }
	}

	/// <summary>A template of the session was installed.</summary>
	public class GhMethodDownloadSessionProgressEventArgs : GhMethodDownloadSessionEventArgs
	{
		/// <summary>Percent of the session's templates installed.</summary>
		public int PercentageComplete { get; set; }
	}

	/// <summary>The session installed all its templates.</summary>
	public class GhMethodDownloadSessionCompletedEventArgs : GhMethodDownloadSessionEventArgs
	{
	}

	/// <summary>The session was cancelled.</summary>
	public class GhMethodDownloadSessionCancelledEventArgs : GhMethodDownloadSessionEventArgs
	{
	}

	/// <summary>A template of the session failed to install.</summary>
	public class GhMethodDownloadSessionErrorEventArgs : GhMethodDownloadSessionEventArgs
	{
		/// <summary>The template that failed.</summary>
		public string Name { get; set; }

		/// <summary>Why it failed.</summary>
		public string Message { get; set; }
	}
}

namespace BrimerelFisher.Xcalibur.Service.Contract.Services
{
	/// <summary>Client of the method download service.</summary>
	public interface IGhMethodDownloadClient
	{
		/// <summary>Raised after each template a session installs.</summary>
		event EventHandler<GhMethodDownloadSessionProgressEventArgs> GhMethodDownloadSessionProgressEventRaised;

		/// <summary>Raised when a session has installed all its templates.</summary>
		event EventHandler<GhMethodDownloadSessionCompletedEventArgs> GhMethodDownloadSessionCompletedEventRaised;

		/// <summary>Raised when a template fails to install.</summary>
		event EventHandler<GhMethodDownloadSessionErrorEventArgs> GhMethodDownloadSessionErrorEventRaised;

		/// <summary>Raised when a session is cancelled.</summary>
		event EventHandler<GhMethodDownloadSessionCancelledEventArgs> GhMethodDownloadSessionCancelledEventRaised;

		/// <summary>The state of the current session.</summary>
		Task<GhMethodDownloadSessionStatus> GetStatus();

		/// <summary>The templates the service offers that the instrument lacks.</summary>
		Task<List<GhMatchedMethodTemplate>> GetNewMethodTemplates();

		/// <summary>The templates inside a zip file.</summary>
		Task<List<GhMatchedMethodTemplate>> GetZipMethodTemplates(string zipFilePath);

		/// <summary>Starts a session that installs the templates in the background.</summary>
		Task StartDownloadSession(Dictionary<string, GhMatchedMethodTemplate> selected);

		/// <summary>Installs templates from a zip file; completes when they are written.</summary>
		Task StartLatestTemplatesUpdate(Dictionary<string, GhMatchedMethodTemplate> selected);

		/// <summary>Stops the session.</summary>
		Task CancelDownloadSession(string sessionId);

		/// <summary>Goes on with a failed session's remaining templates.</summary>
		Task RetryDownloadSession(string sessionId);
	}
}

namespace Brimerel.Xcalibur.Service.Contracts.Common.Client
{
	/// <summary>Gives the clients of the service at a URI.</summary>
	public class ServiceClientHelper
	{
		private readonly string _serviceUri;

		public ServiceClientHelper(string serviceUri)
		{
			_serviceUri = serviceUri;
		}

		/// <summary>The method download client.</summary>
		public IGhMethodDownloadClient GetGhMethodDownloadClient() => new GhMethodDownloadClient(_serviceUri);
	}

	internal class GhMethodDownloadClient : IGhMethodDownloadClient
	{
		private readonly string _folder;
		private GhMethodDownloadSessionState _state = GhMethodDownloadSessionState.Queued;
		private volatile string _sessionId;
		private Queue<GhMatchedMethodTemplate> _pending;
		private int _total;

		public GhMethodDownloadClient(string folder)
		{
			_folder = folder;
		}

		public event EventHandler<GhMethodDownloadSessionProgressEventArgs> GhMethodDownloadSessionProgressEventRaised;
		public event EventHandler<GhMethodDownloadSessionCompletedEventArgs> GhMethodDownloadSessionCompletedEventRaised;
		public event EventHandler<GhMethodDownloadSessionErrorEventArgs> GhMethodDownloadSessionErrorEventRaised;
		public event EventHandler<GhMethodDownloadSessionCancelledEventArgs> GhMethodDownloadSessionCancelledEventRaised;

		public Task<GhMethodDownloadSessionStatus> GetStatus()
		{
			Folder("Available");
			return Task.FromResult(new GhMethodDownloadSessionStatus { State = _state });
		}

		public Task<List<GhMatchedMethodTemplate>> GetNewMethodTemplates()
		{
			var installed = Folder("Installed");
			return Task.FromResult(Directory.GetFiles(Folder("Available"))
				.Where(file => !File.Exists(Path.Combine(installed, Path.GetFileName(file))))
				.Select(file => new GhMatchedMethodTemplate { Name = Path.GetFileName(file), SourcePath = file })
				.ToList());
		}

		public Task<List<GhMatchedMethodTemplate>> GetZipMethodTemplates(string zipFilePath)
		{
			using (var zip = ZipFile.OpenRead(zipFilePath))
			{
				return Task.FromResult(zip.Entries.Where(entry => entry.Name.Length > 0)
					.Select(entry => new GhMatchedMethodTemplate { Name = entry.FullName, SourcePath = zipFilePath })
					.ToList());
			}
		}

		public Task StartDownloadSession(Dictionary<string, GhMatchedMethodTemplate> selected)
		{
			var installed = Folder("Installed");
			_pending = new Queue<GhMatchedMethodTemplate>(selected.Values);
			_total = _pending.Count;
			_state = GhMethodDownloadSessionState.Active;
			_sessionId = Guid.NewGuid().ToString();
			Run(_sessionId, installed);
			return Task.CompletedTask;
		}

		public Task StartLatestTemplatesUpdate(Dictionary<string, GhMatchedMethodTemplate> selected)
		{
			var installed = Folder("Installed");
			foreach (var fromZip in selected.Values.GroupBy(template => template.SourcePath))
			{
				using (var zip = ZipFile.OpenRead(fromZip.Key))
				{
					foreach (var template in fromZip)
					{
						zip.GetEntry(template.Name).ExtractToFile(Path.Combine(installed, Path.GetFileName(template.Name)), true);
					}
				}
			}

			return Task.CompletedTask;
		}

		public Task CancelDownloadSession(string sessionId)
		{
			if (sessionId == null || sessionId != _sessionId)
			{
				throw new XcsWebClientIdException(1101, $"There is no download session '{sessionId}'.");
			}

			_sessionId = null;
			_state = GhMethodDownloadSessionState.Queued;
			GhMethodDownloadSessionCancelledEventRaised?.Invoke(this,
				new GhMethodDownloadSessionCancelledEventArgs { SessionId = sessionId });
			return Task.CompletedTask;
		}

		public Task RetryDownloadSession(string sessionId)
		{
			var installed = Folder("Installed");
			if (sessionId == _sessionId && _state == GhMethodDownloadSessionState.Error)
			{
				_state = GhMethodDownloadSessionState.Active;
				Run(sessionId, installed);
			}

			return Task.CompletedTask;
		}

		// Copies the session's pending templates in the background, one at a time, until they
		// are done, one fails, or the session is cancelled.
		private void Run(string sessionId, string installed)
		{
			var pending = _pending;
			var total = _total;
			Task.Run(() =>
			{
				while (pending.Count > 0)
				{
					var template = pending.Peek();
					try
					{
						File.Copy(template.SourcePath, Path.Combine(installed, template.Name), true);
					}
					catch (Exception ex)
					{
						if (sessionId == _sessionId)
						{
							_state = GhMethodDownloadSessionState.Error;
							GhMethodDownloadSessionErrorEventRaised?.Invoke(this, new GhMethodDownloadSessionErrorEventArgs
								{ SessionId = sessionId, Name = template.Name, Message = ex.Message });
						}

						return;
					}

					pending.Dequeue();
					if (sessionId != _sessionId)
					{
						return;
					}

					GhMethodDownloadSessionProgressEventRaised?.Invoke(this, new GhMethodDownloadSessionProgressEventArgs
						{ SessionId = sessionId, PercentageComplete = 100 * (total - pending.Count) / total });
				}

				if (sessionId == _sessionId)
				{
					_state = GhMethodDownloadSessionState.Completed;
					GhMethodDownloadSessionCompletedEventRaised?.Invoke(this,
						new GhMethodDownloadSessionCompletedEventArgs { SessionId = sessionId });
				}
			});
		}

		// The folder of the service's root; a missing root or Available/ means the service
		// cannot reach the cloud.
		private string Folder(string name)
		{
			if (string.IsNullOrEmpty(_folder) || !Directory.Exists(Path.Combine(_folder, "Available")))
			{
				throw new XcsWebClientIdException(1201, $"The method service at '{_folder}' cannot reach the cloud.");
			}

			return Directory.CreateDirectory(Path.Combine(_folder, name)).FullName;
		}
	}
}
