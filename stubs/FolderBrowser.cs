/*
 * Stand-in for Microsoft.Samples.WinForms.Extras.FolderBrowser, a folder picker that is not in
 * this repository. It hands on to the framework's FolderBrowserDialog: ShowDialog returns that
 * dialog's answer, and DirectoryPath is the folder chosen.
 */
using System.Windows.Forms;

namespace Microsoft.Samples.WinForms.Extras
{
	public class FolderBrowser
	{
		private string sDirectoryPath = "";

		public string DirectoryPath
		{
			get { return sDirectoryPath; }
		}

		public DialogResult ShowDialog()
		{
			using( FolderBrowserDialog dlg = new FolderBrowserDialog() )
			{
				DialogResult dr = dlg.ShowDialog();
				sDirectoryPath = dlg.SelectedPath;
				return dr;
			}
		}
	}
}
