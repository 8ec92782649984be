using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Brimerel.Xcalibur.Common.Models.GhMethodDownload.Model;
using BrimerelFisher.Xcalibur.Framework.UI.ViewModel;
using BrimerelFisher.Xcalibur.Service.Contract.Services;

namespace BrimerelFisher.Xcalibur.MethodManagement.Parts.ViewModels
{
	/// <summary>
	/// Lets the user pick the templates to install, from the service or from a zip file.
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class DownloadSelectionDialogViewModel : ViewModelBase
	{
		/// <summary>
		/// Lists the templates of <see cref="ManualZipFilepath"/> instead of the service's
		/// </summary>
		public bool IsManual { get; set; }

		/// <summary>
		/// Zip file of a manual update
		/// </summary>
		public string ManualZipFilepath { get; set; }

		/// <summary>
		/// The templates on offer, each with its check box
		/// </summary>
		public IList<TemplateSelection> Templates { get; private set; } = new List<TemplateSelection>();

		/// <summary>
		/// Fills <see cref="Templates"/>
		/// </summary>
		public async Task Initialize(IGhMethodDownloadClient client)
		{
			var templates = IsManual
				? await client.GetZipMethodTemplates(ManualZipFilepath)
				: await client.GetNewMethodTemplates();
			Templates = templates.Select(template => new TemplateSelection { Template = template }).ToList();
		}

		/// <summary>
		/// The checked templates, keyed by name
		/// </summary>
		public Dictionary<string, GhMatchedMethodTemplate> GetSelectedTemplates() =>
			Templates.Where(row => row.IsChecked).ToDictionary(row => row.Template.Name, row => row.Template);
	}

	/// <summary>
	/// A template row of the selection dialog
	/// </summary>
	public class TemplateSelection
	{
		/// <summary>
		/// The template
		/// </summary>
		public GhMatchedMethodTemplate Template { get; set; }

		/// <summary>
		/// Whether the template is to be installed
		/// </summary>
		public bool IsChecked { get; set; }
	}
}
