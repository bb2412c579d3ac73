/*
 * Drives the Disassembler from the launcher on real files under sDir and checks what a split
 * leaves behind: the names, count and sizes of the pieces, the join batch file, the messages
 * shown, and that joining the pieces in order gives back the source bytes. A size of "1" cuts
 * 1,048,576-byte pieces, as the last test asserts. Options are saved first wherever the delete
 * prompt, the batch file or the read size matters.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using disassembler;
using Xunit;

namespace SplitIt.Tests
{
	public class DisassemblerTests : UiTest
	{
		[Fact]
		public void SplitCutsTheSourceIntoTheConfirmedPieces()
		{
			// 3 × 1,048,576 + 12,345 = 3,158,073 bytes, which the split with no size given cuts
			// into two pieces.
			byte[] source = MakeFile("data.bin", 3 * 1048576 + 12345);
			// An older, longer second piece that the scan for existing pieces does not reach.
			MakeFile("data.bin.split2", 3 * 1048576);
			Assert.Equal("data.bin.split1 ... data.bin.split2", Split("data.bin", null));
			Assert.Equal(new[] { "data.bin.split1", "data.bin.split2" }, Pieces("data.bin"));
			// The join equals the source only if the old 3,145,728-byte second piece was replaced
			// by the shorter new one; a leftover tail would make the join longer.
			Assert.Equal(source, Join("data.bin", 2));
		}

		[Fact]
		public void SourceEndingOnAPieceBoundaryGetsNoEmptyPiece()
		{
			// 4,194,304 bytes is exactly two 2,097,152-byte pieces, so no third, empty piece may
			// appear.
			byte[] source = MakeFile("data.bin", 4 * 1048576);
			Assert.Equal("data.bin.split1 ... data.bin.split2", Split("data.bin", "2"));
			Assert.Equal(new[] { "data.bin.split1", "data.bin.split2" }, Pieces("data.bin"));
			Assert.Equal(source, Join("data.bin", 2));
		}

		[Fact]
		public void SecondSplitWithoutThePromptReplacesEveryOldPiece()
		{
			byte[] source = MakeFile("data.bin", 4 * 1048576);
			// Prompt off and batch file on, so the second split meets the four old pieces without
			// a question.
			SaveOptions<frmMainSplit>(false, true);
			Split("data.bin", "1");
			Assert.Equal(4, Pieces("data.bin").Length);

			Split("data.bin", "2");
			// split3 and split4 from the first run must be gone, not left beside the two new
			// pieces.
			Assert.Equal(new[] { "data.bin.split1", "data.bin.split2" }, Pieces("data.bin"));
			Assert.Equal(source, Join("data.bin", 2));
		}

		[Fact]
		public void OldPiecesStayWhenTheQuestionIsCancelled()
		{
			MakeFile("data.bin", 4 * 1048576);
			Split("data.bin", "1");
			byte[] oldPieces = Join("data.bin", 4);

			string sQuestion = null;
			string sRefusal = null;
			// The prompt is on by default: answering no to the question leads to the refusal, and
			// the four old pieces stay byte for byte.
			FromLauncher("btnSplit",
				GoSplit("data.bin", "2"),
				Ui.Message(false, m => sQuestion = m),
				Ui.Message(true, m => sRefusal = m),
				Ui.On<frmMainSplit>(f => f.Close()));

			Assert.Equal("Target file already exists. Continue?", sQuestion);
			Assert.Equal("Target file exists.  Please select another target file name.", sRefusal);
			Assert.Equal(4, Pieces("data.bin").Length);
			Assert.Equal(oldPieces, Join("data.bin", 4));
		}

		[Fact]
		public void APieceThatCannotBeWrittenFailsTheSplitAfterOneThatWorked()
		{
			MakeFile("data.bin", 3 * 1048576 + 12345);
			MakeFile("other.bin", 3 * 1048576 + 12345);
			// A directory named like the second piece makes that piece impossible to write.
			Directory.CreateDirectory(sDir + "other.bin.split2");
			List<string> messages = new List<string>();
			FromLauncher("btnSplit",
				GoSplit("data.bin", null),
				Ui.On<ConfirmSplitForm.frmConfirmSplit>(f => Ui.Press(f, true)),
				Ui.Message(true),
				GoSplit("other.bin", null),
				Ui.On<ConfirmSplitForm.frmConfirmSplit>(f => Ui.Press(f, true)),
				Ui.Message(true, messages.Add),
				Ui.On<frmMainSplit>(f => f.Close()));

			Assert.Equal(new[] { "File was not split!" }, messages);
			// The failed split leaves no first piece behind, even though split1 itself could be
			// written.
			Assert.False(File.Exists(sDir + "other.bin.split1"));
		}

		[Fact]
		public void EachWrongInputGetsItsOwnMessageAndNoPiece()
		{
			MakeFile("data.bin", 4 * 1048576);
			MakeFile("small.bin", 1048576);
			// Prompt off, so a split that got past its checks would replace these 10-byte pieces;
			// the last assertion shows that none did.
			SaveOptions<frmMainSplit>(false, true);
			string[] oldPieces = { "data.bin.split1", "data.bin.split2", "data.bin.split3", "small.bin.split1" };
			foreach (string piece in oldPieces)
				MakeFile(piece, 10);
			List<string> messages = new List<string>();
			FromLauncher("btnSplit",
				GoSplit("data.bin", ""),
				Ui.Message(true, messages.Add),
				GoSplit("data.bin", "4"),
				Ui.Message(true, messages.Add),
				GoSplit("small.bin", null),
				Ui.Message(true, messages.Add),
				Ui.On<frmMainSplit>(f => f.Close()));

			// An empty size counts as 0; 4 MB pieces are not smaller than a 4,194,304-byte source;
			// and a file of exactly 1,048,576 bytes gets the under-1M message.
			Assert.Equal(new[]
			{
				"Desired split file size is 0, please re-enter split file size.",
				"Desired split file size is greater than or equal to source file, please re-enter split file size.",
				"File size is less than 1M.",
			}, messages);
			Assert.Equal(oldPieces, Pieces("data.bin").Concat(Pieces("small.bin")));
		}

		[Fact]
		public void BatchFileFollowsTheOptionSavedInAnotherWindow()
		{
			MakeFile("data.bin", 3 * 1048576 + 12345);
			SaveOptions<frmMainSplit>(true, false);
			Split("data.bin", "1");
			Assert.False(File.Exists(sDir + "join-data.bin.bat"));

			// The prompt stays on in these options, so the old pieces are removed first to keep
			// the second split from stopping at the question.
			foreach (string piece in Pieces("data.bin"))
				File.Delete(sDir + piece);
			SaveOptions<frmMainSplit>(true, true);
			Split("data.bin", "1");
			// Three full 1,048,576-byte pieces plus one of 12,345 bytes; the batch file names the
			// pieces and the target without a directory.
			Assert.Equal("COPY /B \"data.bin.split1\"+\"data.bin.split2\"+\"data.bin.split3\"+\"data.bin.split4\" \"data.bin\"",
				File.ReadAllText(sDir + "join-data.bin.bat"));
		}

		[Fact]
		public void BatchFileLandsInATargetDirectoryWithoutTrailingSeparator()
		{
			MakeFile("data.bin", 3 * 1048576 + 12345);
			Directory.CreateDirectory(sDir + "out");
			// The path has no trailing separator, yet the batch file must land inside out, not
			// beside it with out in its name.
			Split("data.bin", "2", sDir + "out");
			Assert.Equal("COPY /B \"data.bin.split1\"+\"data.bin.split2\" \"data.bin\"",
				File.ReadAllText(sDir + "out/join-data.bin.bat"));
		}

		[Fact]
		public void ReadSizeThatDoesNotDivideThePieceSizeStillGivesFullPieces()
		{
			// 3,670,019 bytes read 1,000,000 at a time: 1,048,576 is not a multiple of the read
			// size, yet the first three pieces must still hold 1,048,576 bytes each and the fourth
			// the remaining 524,291.
			byte[] source = MakeFile("data.bin", 3 * 1048576 + 524288 + 3);
			SaveOptions<frmMainSplit>(true, false, 1000000);
			Assert.Equal("data.bin.split1 ... data.bin.split4", Split("data.bin", "1"));
			Assert.Equal(4, Pieces("data.bin").Length);
			for (int i = 1; i <= 3; i++)
				Assert.Equal(1048576, new FileInfo(sDir + "data.bin.split" + i).Length);
			Assert.Equal(source, Join("data.bin", 4));
		}
	}
}
