/*
 * Checks that the launcher hides while the Disassembler is open and shows again once that window
 * closes, and that its position and stored value come back on the next run.
 */
using System.Drawing;
using Microsoft.Win32;
using SplitUtil;
using Xunit;

namespace SplitIt.Tests
{
	public class LauncherTests : UiTest
	{
		[Fact]
		public void DisassembleOpensTheDisassemblerAndTheLauncherShowsAgainAfterIt()
		{
			frmSplitIt launcher = new frmSplitIt();
			launcher.Show();
			bool bLauncherHidden = false;
			Ui.Run(() => Ui.Click(launcher, "btnSplit"),
				Ui.On<disassembler.frmMainSplit>(f => { bLauncherHidden = !launcher.Visible; f.Close(); }));
			Assert.True(bLauncherHidden);
			Assert.True(launcher.Visible);
			launcher.Close();
		}

		[Fact]
		public void LauncherComesBackWhereItWasClosedAndKeepsItsData()
		{
			frmSplitIt first = new frmSplitIt();
			first.Show();
			first.Location = new Point(211, 157);
			first.Close();

			frmSplitIt second = new frmSplitIt();
			second.Show();
			Point location = second.Location;
			second.Close();

			Assert.Equal(new Point(211, 157), location);
			// After both closes, the launcher's key must hold 34 under m_data.
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(cRegistryPath))
				Assert.Equal(34, key.GetValue("m_data"));
		}
	}
}
