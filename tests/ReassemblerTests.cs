/*
 * Runs the Reassembler from the launcher on pieces in sDir, cut by a real split or built by
 * MakePieces, and checks the joined file, the messages and whether the pieces survive. Each test
 * chooses whether pieces are deleted and how the summary or the overwrite question is answered.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using reassembler;
using summaryForm;
using Xunit;

namespace SplitIt.Tests
{
	public class ReassemblerTests : UiTest
	{
		// Opens a Reassembler from the launcher on the first piece and presses Go!; the steps
		// given answer what follows, and the window is closed last.
		private void Reassemble(bool bDeleteFiles, params Step[] after)
		{
			FromLauncher("btnUnSplit", new[]
			{
				Ui.On<frmMainUnSplit>(f =>
				{
					Ui.SetText(f, "txtFileNameToUnSplit", sDir + "data.bin.split1");
					Ui.Find<CheckBox>(f, "chkFileDelete").Checked = bDeleteFiles;
					Ui.Click(f, "btnGo");
				}),
			}.Concat(after).Concat(new[] { Ui.On<frmMainUnSplit>(f => f.Close()) }).ToArray());
		}

		/// <summary>
		/// Pieces of 100,001, 100,002 and 100,003 bytes; the 300,006 bytes returned are what a join
		/// in order must produce.
		/// </summary>
		private byte[] MakePieces()
		{
			byte[] joined = new byte[0];
			for (int i = 1; i <= 3; i++)
				joined = joined.Concat(MakeFile("data.bin.split" + i, 100000 + i)).ToArray();
			return joined;
		}

		[Fact]
		public void ReassembleJoinsTheSplitPiecesAndDeletesThem()
		{
			byte[] source = MakeFile("data.bin", 3 * 1048576 + 12345);
			Split("data.bin", null);
			File.Delete(sDir + "data.bin");

			// The copy runs on a pool thread; the source box is cleared on the window's own thread.
			bool bClearedOffThread = false;
			Reassemble(true, Ui.On<SummaryForm>(f =>
			{
				Ui.Find<TextBox>(Application.OpenForms.OfType<frmMainUnSplit>().Single(), "txtFileNameToUnSplit").TextChanged +=
					(s, e) => bClearedOffThread |= ((Control)s).InvokeRequired;
				Ui.Press(f, true);
			}), Ui.Message(true));
			// No TextChanged came from another thread, so the box was cleared on the window's own
			// thread.
			Assert.False(bClearedOffThread);
			Assert.Equal(source, File.ReadAllBytes(sDir + "data.bin"));
			Assert.Empty(Pieces("data.bin"));
		}

		[Fact]
		public void PiecesUnderAHundredBytesJoin()
		{
			// Two pieces of 50 and 30 bytes, 80 in all, must still join in order.
			byte[] joined = MakeFile("data.bin.split1", 50).Concat(MakeFile("data.bin.split2", 30)).ToArray();
			Reassemble(false, Ui.On<SummaryForm>(f => Ui.Press(f, true)), Ui.Message(true));
			Assert.Equal(joined, File.ReadAllBytes(sDir + "data.bin"));
		}

		[Fact]
		public void AFailedCopySaysSoAndKeepsThePieces()
		{
			MakePieces();
			// A directory in the target's place makes the copy fail; although deletion was asked
			// for, all three pieces must remain.
			Directory.CreateDirectory(sDir + "data.bin");
			string sMessage = null;
			Reassemble(true, Ui.On<SummaryForm>(f => Ui.Press(f, true)), Ui.Message(true, m => sMessage = m));
			Assert.Equal("File was not split! Split interrupted.", sMessage);
			Assert.Equal(3, Pieces("data.bin").Length);
		}

		[Fact]
		public void CancelledSummaryLeavesNoFileAndKeepsThePieces()
		{
			MakePieces();
			// Cancelling the summary with deletion asked for writes no file and deletes no piece.
			Reassemble(true, Ui.On<SummaryForm>(f => Ui.Press(f, false)));
			Assert.False(File.Exists(sDir + "data.bin"));
			Assert.Equal(3, Pieces("data.bin").Length);
		}

		[Fact]
		public void ExistingTargetStaysOnCancelAndIsReplacedWithoutThePrompt()
		{
			byte[] joined = MakePieces();
			byte[] existing = MakeFile("data.bin", 5000);
			string sQuestion = null;
			// With the prompt on, the question comes before any summary; answering no leaves the
			// 5,000-byte file as it was.
			Reassemble(false, Ui.Message(false, m => sQuestion = m), Ui.Message(true));
			Assert.Equal("File " + sDir + "\\data.bin already exists. Continue?", sQuestion);
			Assert.Equal(existing, File.ReadAllBytes(sDir + "data.bin"));

			// Prompt off: no question, straight to the summary, and the old file is replaced by
			// the joined pieces.
			SaveOptions<frmMainUnSplit>(false, true);
			Reassemble(false, Ui.On<SummaryForm>(f => Ui.Press(f, true)), Ui.Message(true));
			Assert.Equal(joined, File.ReadAllBytes(sDir + "data.bin"));
		}
	}
}
