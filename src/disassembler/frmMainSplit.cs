/*
 * A Windows Forms dialog that cuts one source file into numbered pieces, root.split1, root.split2
 * and so on, in a target directory, and can write a batch file that joins them again. Choosing a
 * source file fills its size, a suggested piece size, a root name and a target directory. The
 * text-change handlers keep the piece size in bytes and the Go button's state in step with the
 * boxes. Go validates the inputs and asks for confirmation, then runs _DoSplit on a pool thread
 * while a modal progress window holds the UI thread until the worker calls End. The source size,
 * piece size, piece count, success flag and open streams are fields shared by these steps and the
 * worker thread.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.IO;



namespace disassembler
{
	public class frmMainSplit : System.Windows.Forms.Form
	{
		public const long c1Meg = 1048576;
		/// <summary>
		/// 600 times c1Meg. Files up to this size are offered half-size pieces, and larger files
		/// get pieces of exactly this size.
		/// </summary>
		public const long c600Meg = 629145600;
		/// <summary>
		/// Source length in bytes, set by _GetFileSize and reset to 0 when the name box no longer
		/// names a file.
		/// </summary>
		private long glSourceFileSize = 0;
		/// <summary>
		/// Piece size in bytes, used by validation, the piece count and _DoSplit.
		/// DisplaySuggestedSplitSize sets it, and the split-size box handler replaces it with whole
		/// megabytes whenever that box's text changes.
		/// </summary>
		private long lCalculatedSplitFileSize = 0;
		/// <summary>
		/// Piece count, worked out in btnGo_Click before the split starts; the cleanup loop and the
		/// batch file both rely on it.
		/// </summary>
		private int giNumberOfFiles = 0;
		/// <summary>
		/// Written by the worker thread before it calls End, and read on the UI thread after the
		/// progress dialog returns.
		/// </summary>
		bool gbSuccess = false;
		private System.Windows.Forms.Button btnGo;
		private System.Windows.Forms.Button btnQuit;
		/// <summary>
		/// The streams are fields so the finally block in _DoSplit can close whatever is still open
		/// after a failure.
		/// </summary>
		System.IO.FileStream fsSplitFile = null;
		System.IO.FileStream fsSourceFile = null;
		System.IO.BinaryWriter bwSplitFile = null;
		System.IO.BinaryReader brSourceFile = null;
		private System.Windows.Forms.GroupBox grpFileInfo;
		private System.Windows.Forms.TextBox txtCurrentFileSize;
		private System.Windows.Forms.TextBox txtDesiredFileSize;
		private System.Windows.Forms.Label lblCurrentFileSize;
		private System.Windows.Forms.Label lblDesiredFileSize;
		private System.Windows.Forms.GroupBox grpFileSource;
		private System.Windows.Forms.Button btnFileBrowse;
		private System.Windows.Forms.TextBox txtFileNameToSplit;
		private System.Windows.Forms.Label lblFileNameToSplit;
		private System.Windows.Forms.GroupBox grpTargetInfo;
		private System.Windows.Forms.Button btnDirectoryBrowse;
		private System.Windows.Forms.TextBox txtNewFilesRootName;
		private System.Windows.Forms.Label lblNewFilesRootName;
		private System.Windows.Forms.TextBox txtTargetDirectory;
		private System.Windows.Forms.Label lblTargetDirectory;
		private System.Windows.Forms.Button btnOptions;
		public OptionsForm.frmOptions gfrmOptionMenu;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmMainSplit()
		{
			InitializeComponent();
			// Go stays off until _ShowGo finds an existing source file, an existing target
			// directory and a root name.
			this.btnGo.Enabled = false;
			gfrmOptionMenu = new OptionsForm.frmOptions( @"Software\quatadex\splitit" );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnGo = new System.Windows.Forms.Button();
			this.btnQuit = new System.Windows.Forms.Button();
			this.grpFileInfo = new System.Windows.Forms.GroupBox();
			this.txtCurrentFileSize = new System.Windows.Forms.TextBox();
			this.txtDesiredFileSize = new System.Windows.Forms.TextBox();
			this.lblCurrentFileSize = new System.Windows.Forms.Label();
			this.lblDesiredFileSize = new System.Windows.Forms.Label();
			this.grpFileSource = new System.Windows.Forms.GroupBox();
			this.btnFileBrowse = new System.Windows.Forms.Button();
			this.txtFileNameToSplit = new System.Windows.Forms.TextBox();
			this.lblFileNameToSplit = new System.Windows.Forms.Label();
			this.grpTargetInfo = new System.Windows.Forms.GroupBox();
			this.btnDirectoryBrowse = new System.Windows.Forms.Button();
			this.txtNewFilesRootName = new System.Windows.Forms.TextBox();
			this.lblNewFilesRootName = new System.Windows.Forms.Label();
			this.txtTargetDirectory = new System.Windows.Forms.TextBox();
			this.lblTargetDirectory = new System.Windows.Forms.Label();
			this.btnOptions = new System.Windows.Forms.Button();
			this.grpFileInfo.SuspendLayout();
			this.grpFileSource.SuspendLayout();
			this.grpTargetInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnGo
			// 
			this.btnGo.Location = new System.Drawing.Point(344, 16);
			this.btnGo.Name = "btnGo";
			this.btnGo.Size = new System.Drawing.Size(90, 24);
			this.btnGo.TabIndex = 10;
			this.btnGo.Text = "Go!";
			this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
			// 
			// btnQuit
			// 
			this.btnQuit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnQuit.Location = new System.Drawing.Point(344, 48);
			this.btnQuit.Name = "btnQuit";
			this.btnQuit.Size = new System.Drawing.Size(90, 24);
			this.btnQuit.TabIndex = 11;
			this.btnQuit.Text = "Close";
			this.btnQuit.Click += new System.EventHandler(this.btnQuit_Click);
			// 
			// grpFileInfo
			// 
			this.grpFileInfo.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.txtCurrentFileSize,
																					  this.txtDesiredFileSize,
																					  this.lblCurrentFileSize,
																					  this.lblDesiredFileSize});
			this.grpFileInfo.Location = new System.Drawing.Point(8, 216);
			this.grpFileInfo.Name = "grpFileInfo";
			this.grpFileInfo.Size = new System.Drawing.Size(328, 72);
			this.grpFileInfo.TabIndex = 15;
			this.grpFileInfo.TabStop = false;
			this.grpFileInfo.Text = "File Attributes:";
			// 
			// txtCurrentFileSize
			// 
			this.txtCurrentFileSize.Location = new System.Drawing.Point(184, 40);
			this.txtCurrentFileSize.Name = "txtCurrentFileSize";
			this.txtCurrentFileSize.ReadOnly = true;
			this.txtCurrentFileSize.Size = new System.Drawing.Size(120, 20);
			this.txtCurrentFileSize.TabIndex = 18;
			this.txtCurrentFileSize.Text = "";
			this.txtCurrentFileSize.WordWrap = false;
			// 
			// txtDesiredFileSize
			// 
			this.txtDesiredFileSize.Location = new System.Drawing.Point(8, 40);
			this.txtDesiredFileSize.Name = "txtDesiredFileSize";
			this.txtDesiredFileSize.Size = new System.Drawing.Size(120, 20);
			this.txtDesiredFileSize.TabIndex = 17;
			this.txtDesiredFileSize.Text = "";
			this.txtDesiredFileSize.WordWrap = false;
			this.txtDesiredFileSize.TextChanged += new System.EventHandler(this.txtDesiredFileSize_TextChanged);
			// 
			// lblCurrentFileSize
			// 
			this.lblCurrentFileSize.Location = new System.Drawing.Point(184, 16);
			this.lblCurrentFileSize.Name = "lblCurrentFileSize";
			this.lblCurrentFileSize.Size = new System.Drawing.Size(120, 20);
			this.lblCurrentFileSize.TabIndex = 16;
			this.lblCurrentFileSize.Text = "Current file size (MB):";
			this.lblCurrentFileSize.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// lblDesiredFileSize
			// 
			this.lblDesiredFileSize.Location = new System.Drawing.Point(8, 16);
			this.lblDesiredFileSize.Name = "lblDesiredFileSize";
			this.lblDesiredFileSize.Size = new System.Drawing.Size(120, 20);
			this.lblDesiredFileSize.TabIndex = 15;
			this.lblDesiredFileSize.Text = "Split file size:";
			this.lblDesiredFileSize.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// grpFileSource
			// 
			this.grpFileSource.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.btnFileBrowse,
																						this.txtFileNameToSplit,
																						this.lblFileNameToSplit});
			this.grpFileSource.Location = new System.Drawing.Point(8, 8);
			this.grpFileSource.Name = "grpFileSource";
			this.grpFileSource.Size = new System.Drawing.Size(328, 72);
			this.grpFileSource.TabIndex = 16;
			this.grpFileSource.TabStop = false;
			this.grpFileSource.Text = "Source File:";
			// 
			// btnFileBrowse
			// 
			this.btnFileBrowse.Location = new System.Drawing.Point(224, 40);
			this.btnFileBrowse.Name = "btnFileBrowse";
			this.btnFileBrowse.Size = new System.Drawing.Size(90, 24);
			this.btnFileBrowse.TabIndex = 15;
			this.btnFileBrowse.Text = "Browse";
			this.btnFileBrowse.Click += new System.EventHandler(this.btnFileBrowse_Click);
			// 
			// txtFileNameToSplit
			// 
			this.txtFileNameToSplit.Location = new System.Drawing.Point(8, 40);
			this.txtFileNameToSplit.Name = "txtFileNameToSplit";
			this.txtFileNameToSplit.Size = new System.Drawing.Size(208, 20);
			this.txtFileNameToSplit.TabIndex = 14;
			this.txtFileNameToSplit.Text = "";
			this.txtFileNameToSplit.WordWrap = false;
			this.txtFileNameToSplit.TextChanged += new System.EventHandler(this.txtFileNameToSplit_TextChanged);
			// 
			// lblFileNameToSplit
			// 
			this.lblFileNameToSplit.Location = new System.Drawing.Point(8, 16);
			this.lblFileNameToSplit.Name = "lblFileNameToSplit";
			this.lblFileNameToSplit.Size = new System.Drawing.Size(208, 20);
			this.lblFileNameToSplit.TabIndex = 13;
			this.lblFileNameToSplit.Text = "File name to split:";
			this.lblFileNameToSplit.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// grpTargetInfo
			// 
			this.grpTargetInfo.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.btnDirectoryBrowse,
																						this.txtNewFilesRootName,
																						this.lblNewFilesRootName,
																						this.txtTargetDirectory,
																						this.lblTargetDirectory});
			this.grpTargetInfo.Location = new System.Drawing.Point(8, 88);
			this.grpTargetInfo.Name = "grpTargetInfo";
			this.grpTargetInfo.Size = new System.Drawing.Size(328, 120);
			this.grpTargetInfo.TabIndex = 17;
			this.grpTargetInfo.TabStop = false;
			this.grpTargetInfo.Text = "Target Information:";
			// 
			// btnDirectoryBrowse
			// 
			this.btnDirectoryBrowse.Location = new System.Drawing.Point(224, 40);
			this.btnDirectoryBrowse.Name = "btnDirectoryBrowse";
			this.btnDirectoryBrowse.Size = new System.Drawing.Size(90, 24);
			this.btnDirectoryBrowse.TabIndex = 18;
			this.btnDirectoryBrowse.Text = "Browse";
			this.btnDirectoryBrowse.Click += new System.EventHandler(this.btnDirectoryBrowse_Click);
			// 
			// txtNewFilesRootName
			// 
			this.txtNewFilesRootName.Location = new System.Drawing.Point(8, 88);
			this.txtNewFilesRootName.Name = "txtNewFilesRootName";
			this.txtNewFilesRootName.Size = new System.Drawing.Size(208, 20);
			this.txtNewFilesRootName.TabIndex = 17;
			this.txtNewFilesRootName.Text = "";
			this.txtNewFilesRootName.WordWrap = false;
			this.txtNewFilesRootName.TextChanged += new System.EventHandler(this.txtNewFilesRootName_TextChanged);
			// 
			// lblNewFilesRootName
			// 
			this.lblNewFilesRootName.Location = new System.Drawing.Point(8, 64);
			this.lblNewFilesRootName.Name = "lblNewFilesRootName";
			this.lblNewFilesRootName.Size = new System.Drawing.Size(208, 20);
			this.lblNewFilesRootName.TabIndex = 16;
			this.lblNewFilesRootName.Text = "Root file name for files (no extension):";
			this.lblNewFilesRootName.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// txtTargetDirectory
			// 
			this.txtTargetDirectory.Location = new System.Drawing.Point(8, 40);
			this.txtTargetDirectory.Name = "txtTargetDirectory";
			this.txtTargetDirectory.Size = new System.Drawing.Size(208, 20);
			this.txtTargetDirectory.TabIndex = 15;
			this.txtTargetDirectory.Text = "";
			this.txtTargetDirectory.WordWrap = false;
			this.txtTargetDirectory.TextChanged += new System.EventHandler(this.txtTargetDirectory_TextChanged);
			// 
			// lblTargetDirectory
			// 
			this.lblTargetDirectory.Location = new System.Drawing.Point(8, 16);
			this.lblTargetDirectory.Name = "lblTargetDirectory";
			this.lblTargetDirectory.Size = new System.Drawing.Size(208, 20);
			this.lblTargetDirectory.TabIndex = 14;
			this.lblTargetDirectory.Text = "Target directory:";
			this.lblTargetDirectory.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// btnOptions
			// 
			this.btnOptions.Location = new System.Drawing.Point(344, 256);
			this.btnOptions.Name = "btnOptions";
			this.btnOptions.Size = new System.Drawing.Size(90, 24);
			this.btnOptions.TabIndex = 18;
			this.btnOptions.Text = "Options...";
			this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
			// 
			// frmMainSplit
			// 
			this.AcceptButton = this.btnGo;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnQuit;
			this.ClientSize = new System.Drawing.Size(442, 295);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOptions,
																		  this.grpTargetInfo,
																		  this.grpFileSource,
																		  this.grpFileInfo,
																		  this.btnQuit,
																		  this.btnGo});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "frmMainSplit";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Split It!  Disassembler";
			this.grpFileInfo.ResumeLayout(false);
			this.grpFileSource.ResumeLayout(false);
			this.grpTargetInfo.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnQuit_Click(object sender, System.EventArgs e)
		{
			// Esc runs this too, because the form's CancelButton is this button.
			Dispose();
		}

		/// <summary>
		/// Returns false without a message when the file does not exist. On success it refreshes
		/// the size box and the suggested split size, and, through the name box's change handler,
		/// the root name and target directory.
		/// </summary>
		private bool _GetFileSize(string sFileName)
		{
			bool bSuccess = false;
			try
			{
				if( File.Exists( sFileName ) )
				{
					System.IO.FileInfo f = new System.IO.FileInfo(sFileName);
					// Setting the name box raises its TextChanged handler, which calls back here.
					// The second assignment is the same text, so no further change event follows.
					txtFileNameToSplit.Text = sFileName;
					glSourceFileSize = f.Length;
					txtCurrentFileSize.Text = ConvertToMbString( glSourceFileSize );
					DisplaySuggestedSplitSize( glSourceFileSize );
					bSuccess = true;
				}
			}
			catch( Exception ee ) 
			{
				MessageBox.Show( "Application Error: " + ee, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
			return bSuccess;
		}

		private void btnFileBrowse_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenFileDialog lofg = new OpenFileDialog();
				// The dialog opens at the root of the current drive.
				lofg.InitialDirectory = System.IO.Directory.GetDirectoryRoot( System.IO.Directory.GetCurrentDirectory() );
				lofg.Title = "Open database file";
				lofg.Filter = "All files (*.*)|*.*";
				lofg.FilterIndex = 2;
				lofg.RestoreDirectory = true;

				if( lofg.ShowDialog() == System.Windows.Forms.DialogResult.OK )
					_GetFileSize( lofg.FileName );
			}
			catch( Exception ee ) 
			{
				MessageBox.Show( "Application Error: " + ee, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
		}

		private void btnDirectoryBrowse_Click(object sender, System.EventArgs e)
		{
			try
			{
				Microsoft.Samples.WinForms.Extras.FolderBrowser Folder = new Microsoft.Samples.WinForms.Extras.FolderBrowser();
				// Cancelling clears the target directory, which also turns Go off through _ShowGo.
				if( Folder.ShowDialog() == System.Windows.Forms.DialogResult.OK )
					txtTargetDirectory.Text = Folder.DirectoryPath;
				else
					txtTargetDirectory.Text = "";
			}
			catch( Exception ee ) 
			{
				MessageBox.Show( "Application Error: " + ee, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
		}

		#region Private Functions
		/// <summary>
		/// Rounds up to whole megabytes. For example, 1,048,577 bytes is 1 MB with a remainder, so
		/// "2" is returned. An exception yields an empty string.
		/// </summary>
		private string ConvertToMbString( long lFileSize )
		{
			string sResult = "";
			try
			{
				long lMegabytes = lFileSize / c1Meg;
				if ( lFileSize % c1Meg > 0 )
					lMegabytes++;
				sResult = lMegabytes.ToString("N0");
			}
			catch( Exception ee ) 
			{
				MessageBox.Show( "Application Error: " + ee, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
			return sResult;
		}
		private void DisplaySuggestedSplitSize( long lFileSize )
		{
			try
			{
				long l = lFileSize;
				// The value stored here is replaced in the next branch, because one megabyte is
				// under the 600 MB limit. A file of up to 1 MB ends up showing 1.
				if( lFileSize <= c1Meg )
				{
					l = c1Meg;
					lCalculatedSplitFileSize = l;
				}
				// The suggested piece is half the file, rounded up to whole megabytes for display.
				// Example: a 500,000,000 byte file gives 250,000,000 bytes, which is 238 MB and a
				// remainder, so 239 is shown. The stored size keeps the exact half plus one byte,
				// so an odd length still fits in two pieces.
				if( lFileSize <= c600Meg ) // for data CDs, this should be sufficient
				{					
					l = l/2;
					lCalculatedSplitFileSize = (l + 1); // add one byte for remainder
					if ( l % c1Meg > 0 )
						l = l + c1Meg;
				}
				else
				{
					// Above 600 MB the piece is a flat 600 MB, shown as 600.
					l = c600Meg;
					lCalculatedSplitFileSize = l;
				}
				l = l / c1Meg;
				// The largest value shown is 600, so N0 adds no group separator and the box's
				// digit-only handler accepts it. When this changes the box's text,
				// txtDesiredFileSize_TextChanged replaces lCalculatedSplitFileSize with the shown
				// megabytes times c1Meg; for a 500,000,000 byte file that is 239 × 1,048,576 =
				// 250,609,664 bytes.
				txtDesiredFileSize.Text = l.ToString("N0");
			}
			catch( Exception ee ) 
			{
				MessageBox.Show( "Application Error: " + ee, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
		}
		#endregion

		private void btnGo_Click(object sender, System.EventArgs e)
		{
			try
			{
				if( _DoValidityCheck() )
				{
					ConfirmSplitForm.frmConfirmSplit fcs = new ConfirmSplitForm.frmConfirmSplit();
					// Ceiling of source size over piece size. For example, 500,000,000 over
					// 250,609,664 is 1 with a remainder, so two pieces. Validation has already
					// rejected a zero piece size.
					long l = glSourceFileSize/lCalculatedSplitFileSize;
					if( (glSourceFileSize % lCalculatedSplitFileSize) > 0 )
						l++;

					// Only the first and last names are listed for confirmation.
					string Files = txtNewFilesRootName.Text + ".split1 ... " + txtNewFilesRootName.Text + ".split" + l;
					fcs.CompleteConfirmForm( txtFileNameToSplit.Text, txtCurrentFileSize.Text, Files, txtDesiredFileSize.Text, txtTargetDirectory.Text );
					if( fcs.ShowDialog() == System.Windows.Forms.DialogResult.OK )
					{
						// Stored before the worker starts, so the cleanup loop and the batch file
						// know how many pieces to expect.
						giNumberOfFiles = (int)l;
						MWA.Progress.ProgressWindow wnd = new MWA.Progress.ProgressWindow();
						wnd.Text = "Split";
						// The split runs on a pool thread and reports through the progress window,
						// which is shown modally below. ShowDialog returns only after the worker
						// calls End, so the batch file and the result message run after the split
						// has finished; the batch file is written only for a split that worked.
						System.Threading.ThreadPool.QueueUserWorkItem( new System.Threading.WaitCallback( _DoSplit ), wnd );
						// The timed span runs from queuing the work until after the batch file is
						// written, so it covers both.
						DateTime dtStart = DateTime.Now;
						wnd.ShowDialog();
						if( gbSuccess )
							_DoBatchFile();
						DateTime dtEnd = DateTime.Now;
						TimeSpan ts = dtEnd.Subtract( dtStart );
						if( gbSuccess )
						{				
							double d = ts.TotalSeconds;
							// Bytes per second divided by c1Meg. For example, 629,145,600 bytes in
							// 10 seconds is 62,914,560 bytes/s, shown as 60.00.
							double md = (glSourceFileSize/d);
							double mbs = md/c1Meg;
							string sResult = "File was split successfully in " + d.ToString( "N2" ) + " seconds at a rate of " + mbs.ToString( "N2" ) + " Mb/s";
							MessageBox.Show( sResult, @"File Split Complete", MessageBoxButtons.OK, MessageBoxIcon.Information );
						}
						else
						{
							MessageBox.Show( @"File was not split!", "Split interrupted", MessageBoxButtons.OK, MessageBoxIcon.Warning );
							// On failure every piece name from 1 to the expected count is removed
							// if present, however far the worker got.
							string sTempFileName = txtTargetDirectory.Text + @"\" + txtNewFilesRootName.Text + ".split";
							for( int i = 1; i <= giNumberOfFiles; i++ )
                                if(File.Exists( sTempFileName+i ) )
                                    File.Delete( sTempFileName+i );
                        }
					}
				}
			}
			catch( Exception ee ) 
			{
				MessageBox.Show( "Application Error: " + ee, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
		}

		#region Private Validation Functions
		/// <summary>
		/// Shows one warning and returns false when a check fails or throws.
		/// </summary>
		private bool _DoValidityCheck()
		{
			bool bSuccess = false;
			try
			{
				string sError = "";
				// Only the first failing check sets the message. A piece size of 0 passes the
				// comparison with the source size, so its own later check reports it. A missing
				// source gives no attribute error here, because _CheckFileAttributesInvalid
				// returns false when it cannot read attributes.
				if( _CheckFileAttributesInvalid() )
					sError = "Source file size not a valid type.";
				else if( txtCurrentFileSize.Text == "0" || glSourceFileSize == 0 )
					sError = @"Source file size is 0.  Invalid source file.";
				else if( glSourceFileSize <= c1Meg )
					sError = "File size is less than 1M.";
				else if( txtNewFilesRootName.Text == "")
					sError = "Invalid split file name, please enter split file name.";
				else if( lCalculatedSplitFileSize >= glSourceFileSize )
					sError = "Desired split file size is greater than or equal to source file, please re-enter split file size.";
				else if( lCalculatedSplitFileSize == 0 )
					sError = "Desired split file size is 0, please re-enter split file size.";
				else if( _CheckInsufficientDiskSpace() )
					sError = "There is not enough drive space on desired disk.";

				string sFileName = txtTargetDirectory.Text + @"\" + txtNewFilesRootName.Text + ".split";
				// The pieces already there are counted as the Reassembler counts them: from 1 up to
				// the first missing number.
				long lExistingFiles = 0;
				// Counting stops at the first gap. For example, split1 and split3 with no split2
				// counts one piece.
				while( File.Exists( sFileName + (lExistingFiles + 1) ) )
					lExistingFiles++;

				// Existing pieces are deleted once the user confirms, or without asking when the
				// option prompt is off. After an input error nothing is split, so nothing is deleted.
				if( sError == "" && lExistingFiles > 0 )
				{
					DialogResult dr = DialogResult.OK;
					// With the prompt option off, dr stays OK and the pieces are deleted without
					// asking.
					if( gfrmOptionMenu.OPT_GetPromptDelete() )
						dr = MessageBox.Show( (IWin32Window)this, "Target file already exists. Continue?",  
						"File exists", MessageBoxButtons.OKCancel, MessageBoxIcon.Question );
					if( dr == DialogResult.OK )
					{
						for( long i = 1; i <= lExistingFiles; i++ )
							File.Delete( sFileName + i );
					}
					else
						sError = @"Target file exists.  Please select another target file name.";
				}

				bSuccess = true;

				// Any earlier error message wins; the existing-file check above runs only without one.
				if( sError != "" )
				{
					MessageBox.Show( sError, "Invalid input", MessageBoxButtons.OK, MessageBoxIcon.Warning );
					bSuccess = false;
				}
			}
			catch( Exception ee ) 
			{
				MessageBox.Show( "Application Error: " + ee, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}

			return bSuccess;
		}

		private void txtTargetDirectory_TextChanged(object sender, System.EventArgs e)
		{
			_ShowGo();
		}

		private void txtNewFilesRootName_TextChanged(object sender, System.EventArgs e)
		{
			_ShowGo();
		}
		/// <summary>
		/// Accepts only one to six ASCII digits, so 999,999 still fits Convert.ToInt32 and the byte
		/// count fits a long. Other non-empty text shows a warning and clears the box. Clearing
		/// raises this handler again with empty text, which sets the piece size to 0.
		/// </summary>
		private void txtDesiredFileSize_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				string sDesiredSplit = txtDesiredFileSize.Text;
				char c;
				bool bIsNumber = true;
				for(int i = 0; i < sDesiredSplit.Length; i++)
				{
					c = sDesiredSplit[i];
					if( c < '0' || c > '9' )
						bIsNumber = false;
				}
				if( sDesiredSplit.Length == 0 )
					bIsNumber = false;
				if( sDesiredSplit.Length > 6 )
					bIsNumber = false;
		
				if( bIsNumber )
				{
					long lSplit = Convert.ToInt32( txtDesiredFileSize.Text );
					// For example, "239" becomes 239 × 1,048,576 = 250,609,664 bytes.
					lSplit = lSplit * c1Meg;
					lCalculatedSplitFileSize = lSplit;
				}
				else if( sDesiredSplit.Length != 0 )
				{
					MessageBox.Show( "Value must be an number between 0 - 999999.", "Invalid input", MessageBoxButtons.OK, MessageBoxIcon.Warning );
					txtDesiredFileSize.Text = "";
				}
				else
					lCalculatedSplitFileSize = 0;
			}
			catch( Exception ee ) 
			{
				MessageBox.Show( "Application Error: " + ee, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
		}

		private void txtFileNameToSplit_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				// When the text stops naming a file, both sizes are zeroed so a stale size cannot
				// pass validation.
				if( File.Exists ( txtFileNameToSplit.Text ) )
				{
					_GetFileSize( txtFileNameToSplit.Text );
					// The root name is the last path segment. The target directory is what is left
					// after cutting that text off the end, so it keeps its trailing backslash.
					string[] sList = txtFileNameToSplit.Text.Split('\\', Path.DirectorySeparatorChar);
					// For example, "C:\data\big.iso" gives the root name "big.iso" and the target
					// directory "C:\data\".
					txtNewFilesRootName.Text = sList[sList.Length-1];
					txtTargetDirectory.Text = txtFileNameToSplit.Text.Substring(0, txtFileNameToSplit.Text.Length - txtNewFilesRootName.Text.Length);
				}
				else
				{
					glSourceFileSize = 0;
					lCalculatedSplitFileSize = 0;
					txtDesiredFileSize.Text = "";
					txtCurrentFileSize.Text = "";
				}
				_ShowGo();
			}
			catch( Exception ee ) 
			{
				MessageBox.Show( "Application Error: " + ee, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
		}
		#endregion

		/// <summary>
		/// Runs on a pool thread. status is the progress window, used through its callback
		/// interface. Copies the source in blocks of the option's size and moves to the next
		/// numbered piece whenever the current one reaches lCalculatedSplitFileSize.
		/// </summary>
		private void _DoSplit( object status )
		{
			MWA.Progress.IProgressCallback callback = status as MWA.Progress.IProgressCallback;
			try
			{
				callback.Begin( 0, 100 );
				// The names are read on the form's own thread.
				string sTempFileName = (string)Invoke( new Func<string>( delegate { return txtFileNameToSplit.Text; } ) );
				string sFileName = (string)Invoke( new Func<string>( delegate { return txtTargetDirectory.Text + @"\" + txtNewFilesRootName.Text + ".split"; } ) );
				fsSourceFile = new System.IO.FileStream( sTempFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read );
				brSourceFile = new System.IO.BinaryReader( fsSourceFile );
				int i = 1;
				// Create truncates a piece that is already there, so no old bytes stay behind.
				fsSplitFile = new System.IO.FileStream( sFileName + i, System.IO.FileMode.Create, System.IO.FileAccess.Write );
				bwSplitFile = new System.IO.BinaryWriter( fsSplitFile );
				callback.SetText( "Creating file " + sFileName + i );

				int dataBlockSize = gfrmOptionMenu.OPT_GetNumberOfBytes(); // get how many bytes to read/write at a time
				byte[] dataBlock = new byte[dataBlockSize];
				long lBytesInFile = 0;
				long lBytesRead = 0;
				// Validation requires more than one megabyte, so this is at least 10,485. For a
				// size of 100k + r with r under 100, the quotient never exceeds 100.
				long lOnePercent = glSourceFileSize / 100;
				long lPercentComplete = 0;

				bool _continue = true;
				callback.ReDraw();
				while ( _continue )
				{
					// Math.Min works in long here. The result is at most dataBlockSize, so the
					// cast to int cannot overflow.
					int bytesRead = brSourceFile.Read(dataBlock, 0, (int)Math.Min(dataBlockSize, lCalculatedSplitFileSize - lBytesInFile));
					if(bytesRead == 0) break;//EOF

					bwSplitFile.Write( dataBlock, 0, bytesRead );
					bwSplitFile.Flush();
					lBytesInFile = lBytesInFile + bytesRead;
					lBytesRead = lBytesRead + bytesRead;
                    lPercentComplete = lBytesRead / lOnePercent;
					callback.StepTo( (int)lPercentComplete );
					// Sleep(0) yields the rest of the time slice, so other ready threads can run
					// between blocks.
					Thread.Sleep( 0 );
					// A piece is closed once it reaches the piece size. Each read takes no more than
					// the piece still lacks, so a piece never goes past the piece size. The next
					// piece is opened only while bytes of the source remain.
					if( lBytesInFile >= lCalculatedSplitFileSize )
					{
						bwSplitFile.Close();
						fsSplitFile.Close();
						bwSplitFile = null;
						fsSplitFile = null;
						i++; //Next file
						// When a piece ends exactly at the source's end, no new piece is opened.
						// The next read returns 0 and the loop ends before the null writer is
						// used.
						if( lBytesRead < glSourceFileSize )
						{
							fsSplitFile = new System.IO.FileStream( sFileName + i, System.IO.FileMode.Create, System.IO.FileAccess.Write );
							bwSplitFile = new System.IO.BinaryWriter( fsSplitFile );
							callback.SetText( "Creating file " + sFileName + i );
						}
						lBytesInFile = 0;
					}								
				}
				// Reached only when the loop ends on a zero-byte read.
				gbSuccess = true;
			}
			catch( Exception )
			{
				// Any I/O error, or an error from Invoke, marks the split as failed, and
				// btnGo_Click then deletes the pieces.
				gbSuccess = false;
			}
			finally
			{
				// Ensure that temporary streams are closed
				if ( bwSplitFile != null )
				{
					bwSplitFile.Close();
					bwSplitFile = null;
				}
				if ( brSourceFile != null )
				{
					brSourceFile.Close();
					brSourceFile = null;
				}
				if ( fsSplitFile != null )
				{
					fsSplitFile.Close();
					fsSourceFile = null;
				}
				if( fsSourceFile != null )
				{
					fsSourceFile.Close();
					fsSplitFile = null;
				}
				// End sits in finally, so the modal progress dialog closes after success or
				// failure. gbSuccess is already set by then.
				callback.End();
			}
		}
		/// <summary>
		/// Returns true for a system or temporary source file. If the attributes cannot be read, it
		/// shows the error and returns false.
		/// </summary>
		private bool _CheckFileAttributesInvalid()
		{
			bool bInvalid = false;
			try
			{
				FileAttributes fileAttributes = File.GetAttributes(txtFileNameToSplit.Text);
				if((fileAttributes & FileAttributes.System) == FileAttributes.System)
					bInvalid = true; // Entry is a system file
				else if((fileAttributes & FileAttributes.Temporary) == FileAttributes.Temporary)
					bInvalid = true; // Entry is a temporary file
			}
			catch( Exception ee ) 
			{
				MessageBox.Show( "Application Error: " + ee, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
			return bInvalid;
		}
		/// <summary>
		/// Takes the target directory's first two characters as a drive id, such as "C:", and reads
		/// that logical disk's FreeSpace through WMI. Space counts as insufficient when it is no
		/// larger than the whole source size, since the pieces together hold every byte. On any
		/// error it shows the message and returns false, so validation goes on.
		/// </summary>
		private bool _CheckInsufficientDiskSpace()
		{
			bool bInsufficient = false;
			try
			{
				string sDrive = "win32_logicaldisk.deviceid=";
				string sTemp = "\"" + txtTargetDirectory.Text.Remove(2,(txtTargetDirectory.Text.Length-2)) + "\"";
				sDrive += sTemp;
				System.Management.ManagementObject moLogicalDisk = new System.Management.ManagementObject(sDrive);
				moLogicalDisk.Get();
				
				ulong lFreeSpace = (ulong)moLogicalDisk.Properties ["FreeSpace"].Value;
				ulong lSourceFileSize = System.Convert.ToUInt64( glSourceFileSize );
				if( lSourceFileSize >= lFreeSpace )
					bInsufficient = true;
			}
			catch( Exception ee ) 
			{
				MessageBox.Show( "Application Error: " + ee, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
			return bInsufficient;
		}


		// Routine for accurately centering this form over another with 
		// given offset/coordinates and size.
		public void SPL_CentreForm( int iLeft, int iWidth, int iTop, int iHeight )
		{
			// For example, a parent at left 100 with width 800 has its centre at 500, so a form
			// 450 wide gets left 275. Negative results are clamped to 0.
			int iXCenter = iLeft + ( iWidth / 2 );
			int iThisLeft = iXCenter - (this.Width / 2);
			if ( iThisLeft < 0 ) iThisLeft = 0;

			int iYCenter = iTop + ( iHeight / 2 );
			int iThisTop = iYCenter - (this.Height / 2);
			if ( iThisTop < 0 ) iThisTop = 0;

			this.Left = iThisLeft;
			this.Top = iThisTop;
		}

		/// <summary>
		/// Called from the three text-change handlers for directory, root name and source name. It
		/// checks only that these exist; sizes are left to _DoValidityCheck.
		/// </summary>
		private void _ShowGo()
		{
			bool bEnableGo = true;
			if( !System.IO.Directory.Exists( txtTargetDirectory.Text ))
				bEnableGo = false;
			else if( !System.IO.File.Exists( txtFileNameToSplit.Text ) )
				bEnableGo = false;
			else if( txtNewFilesRootName.Text == "" )
				bEnableGo = false;
			if( bEnableGo )
				btnGo.Enabled = true;
			else
				btnGo.Enabled = false;
		}

		private void btnOptions_Click(object sender, System.EventArgs e)
		{
			// The options form is built once in the constructor and shown again here. Block size,
			// prompt and batch settings are read from it through its OPT_ methods when they are
			// needed.
			gfrmOptionMenu.ShowDialog();		
		}

		/// <summary>
		/// Writes one COPY /B line that joins the pieces in order into a file named after the root,
		/// for example COPY /B "big.iso.split1"+"big.iso.split2" "big.iso". The names carry no
		/// directory, so the line works on the pieces in whatever directory the batch file runs
		/// from.
		/// </summary>
		private void _DoBatchFile()
		{
			try
			{
				if( gfrmOptionMenu.OPT_DoBatch() )
				{
					// The batch file goes into the target directory beside the pieces.
					string sFileName = txtTargetDirectory.Text + @"\join-" + txtNewFilesRootName.Text + ".bat";
					if( System.IO.File.Exists( sFileName ) )
						System.IO.File.Delete( sFileName );

					// OpenOrCreate does not truncate, which is why any existing batch file is
					// deleted first.
					System.IO.FileStream msFile = new System.IO.FileStream( sFileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write );
					System.IO.StreamWriter sr = new System.IO.StreamWriter( msFile );
					string sTempFileName = txtNewFilesRootName.Text  + ".split";
					string sCmd = "COPY /B \"" + sTempFileName + "1\"";
					for( int i = 2; i <= giNumberOfFiles; i++ )
						sCmd = sCmd + "+\"" + sTempFileName + i + "\"";
					sCmd = sCmd + " \"" + txtNewFilesRootName.Text + "\"";
					sr.Write( sCmd );
					sr.Flush();
					sr.Close();
				}
			}
			catch( Exception ee ) 
			{
				MessageBox.Show( "Application Error: " + ee, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}
		}
	}
}
