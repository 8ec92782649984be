/*
 * Tests the download selection dialog's view model against a service client built over a temp
 * folder and against a manually chosen zip. Both tests go through one helper that checks the
 * listed template names and then the selection.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Brimerel.Xcalibur.Service.Contracts.Common.Client;
using BrimerelFisher.Xcalibur.MethodManagement.Parts.ViewModels;
using Xunit;

namespace Tests
{
	public class DownloadSelectionDialogViewModelTests
	{
		/// <summary>
		/// The expected names must be passed in sorted order, because they are compared with the
		/// sorted listing. At least two are needed, because the second one is checked.
		/// </summary>
		private static async Task ListsAndReturnsTheChecked(DownloadSelectionDialogViewModel viewModel, string folder,
			params string[] listed)
		{
			await viewModel.Initialize(new ServiceClientHelper(folder).GetGhMethodDownloadClient());
			Assert.Equal(listed, viewModel.Templates.Select(row => row.Template.Name).OrderBy(name => name));

			viewModel.Templates.Single(row => row.Template.Name == listed[1]).IsChecked = true;
			Assert.Equal(listed[1], Assert.Single(viewModel.GetSelectedTemplates()).Key);
		}

		[Fact]
		public Task ListsTheServicesNewTemplatesAndReturnsTheCheckedOnes() => ListsAndReturnsTheChecked(
			new DownloadSelectionDialogViewModel(),
			TempFolder.Create("Available/a.meth", "Available/b.meth", "Available/c.meth", "Installed/b.meth"),
			"a.meth", "c.meth");

		[Fact]
		public Task ListsTheTemplatesOfTheManualZipAndReturnsTheCheckedOnes()
		{
			var zip = Path.Combine(TempFolder.Create(), "update.zip");
			ZipFile.CreateFromDirectory(TempFolder.Create("x.meth", "y.meth"), zip);
			return ListsAndReturnsTheChecked(
				new DownloadSelectionDialogViewModel { IsManual = true, ManualZipFilepath = zip }, null, "x.meth", "y.meth");
		}
	}
}
