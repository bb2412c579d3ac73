/*
 * Rebuilds one file from a numbered series of pieces whose names end in split1, split2 and so on,
 * copying them in order into a target directory and file name. Picking the first piece fills in
 * the target name and directory, and _ShowGo enables Go only while the source file, the target
 * directory and a target name are all present. Go counts the consecutive pieces, checks them and
 * the free disk space, settles an existing target, shows a summary, and then runs _DoUnSplit on a
 * thread-pool thread behind a modal progress window. The worker and the UI thread share
 * giFinalFileNumber, the stream fields and gbSuccess. The count must be set before the worker is
 * queued, and gbSuccess is read only after the progress dialog returns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Samples.WinForms.Extras;
using MWA.Progress;
using summaryForm;
using System.Management;

namespace reassembler
{
	/// <summary>
	/// Summary description for frmMainUnSplit.
	/// </summary>
	public class frmMainUnSplit : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Button btnGo;
		private System.Windows.Forms.Button btnQuit;
        /// <summary>
        /// The stream and reader/writer fields are used only by _DoUnSplit, whose finally block
        /// closes any that are open and sets them to null.
        /// </summary>
        private FileStream fsTargetFile;
        private FileStream fsSourceFile;
        private BinaryWriter bwTargetFile;
        private BinaryReader brSourceFile;
        /// <summary>
        /// Number of consecutive pieces found by btnGo_Click. _CalculateTotalFileSize and
        /// _DoUnSplit use it as the last piece to size, copy and delete.
        /// </summary>
        int giFinalFileNumber;
		/// <summary>
		/// Divisor that turns bytes per second into the megabytes-per-second rate shown after a
		/// successful run.
		/// </summary>
		public const long c1Meg = 1024*1024; //  1048576;
        private System.Windows.Forms.GroupBox grpTargetInfo;
        private System.Windows.Forms.CheckBox chkFileDelete;
        private System.Windows.Forms.TextBox txtTargetDirectory;
        private System.Windows.Forms.Label lblTargetDirectory;
        private System.Windows.Forms.Button btnTargetDirectoryBrowse;
        private System.Windows.Forms.TextBox txtTargetFileName;
        private System.Windows.Forms.Label lblTargetFileName;
        private System.Windows.Forms.GroupBox grpSourceInfo;
        private System.Windows.Forms.Button btnFileToUnSplitBrowse;
        private System.Windows.Forms.TextBox txtFileNameToUnSplit;
        private System.Windows.Forms.Label lblFileToUnSplit;
        private System.Windows.Forms.Button btnOptions;
        /// <summary>
        /// Sum of all piece sizes, set by _CalculateTotalFileSize during validation and used
        /// afterwards for the transfer rate.
        /// </summary>
        private long glTotalFileSize;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Single options form instance, kept for the life of this form. It supplies the
        /// overwrite-prompt setting and the copy buffer size.
        /// </summary>
        public OptionsForm.frmOptions gfrmOptionMenu;
        /// <summary>
        /// Written by the worker thread and read by btnGo_Click once the progress dialog has
        /// returned.
        /// </summary>
        private bool gbSuccess = false;

		public frmMainUnSplit()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Go stays disabled until _ShowGo finds a valid source, directory and name.
            btnGo.Enabled = false;
            // Created once and reused by btnOptions_Click, so settings changed there are still in
            // effect for later runs.
            gfrmOptionMenu = new OptionsForm.frmOptions("Software\\quatadex\\splitit");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        private void InitializeComponent()
        {
            this.btnGo = new System.Windows.Forms.Button();
            this.btnQuit = new System.Windows.Forms.Button();
            this.grpTargetInfo = new System.Windows.Forms.GroupBox();
            this.chkFileDelete = new System.Windows.Forms.CheckBox();
            this.txtTargetDirectory = new System.Windows.Forms.TextBox();
            this.lblTargetDirectory = new System.Windows.Forms.Label();
            this.btnTargetDirectoryBrowse = new System.Windows.Forms.Button();
            this.txtTargetFileName = new System.Windows.Forms.TextBox();
            this.lblTargetFileName = new System.Windows.Forms.Label();
            this.grpSourceInfo = new System.Windows.Forms.GroupBox();
            this.btnFileToUnSplitBrowse = new System.Windows.Forms.Button();
            this.txtFileNameToUnSplit = new System.Windows.Forms.TextBox();
            this.lblFileToUnSplit = new System.Windows.Forms.Label();
            this.btnOptions = new System.Windows.Forms.Button();
            this.grpTargetInfo.SuspendLayout();
            this.grpSourceInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnGo
            // 
            this.btnGo.Location = new System.Drawing.Point(344, 16);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(90, 24);
            this.btnGo.TabIndex = 8;
            this.btnGo.Text = "Go!";
            this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
            // 
            // btnQuit
            // 
            this.btnQuit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnQuit.Location = new System.Drawing.Point(344, 48);
            this.btnQuit.Name = "btnQuit";
            this.btnQuit.Size = new System.Drawing.Size(90, 24);
            this.btnQuit.TabIndex = 9;
            this.btnQuit.Text = "Close";
            this.btnQuit.Click += new System.EventHandler(this.btnQuit_Click);
            // 
            // grpTargetInfo
            // 
            this.grpTargetInfo.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.chkFileDelete,
            this.txtTargetDirectory,
            this.lblTargetDirectory,
            this.btnTargetDirectoryBrowse,
            this.txtTargetFileName,
            this.lblTargetFileName});
            this.grpTargetInfo.Location = new System.Drawing.Point(8, 88);
            this.grpTargetInfo.Name = "grpTargetInfo";
            this.grpTargetInfo.Size = new System.Drawing.Size(328, 120);
            this.grpTargetInfo.TabIndex = 12;
            this.grpTargetInfo.TabStop = false;
            this.grpTargetInfo.Text = "Target Information";
            // 
            // chkFileDelete
            // 
            this.chkFileDelete.Location = new System.Drawing.Point(224, 88);
            this.chkFileDelete.Name = "chkFileDelete";
            this.chkFileDelete.Size = new System.Drawing.Size(90, 20);
            this.chkFileDelete.TabIndex = 17;
            this.chkFileDelete.Text = "Delete files?";
            // 
            // txtTargetDirectory
            // 
            this.txtTargetDirectory.Location = new System.Drawing.Point(8, 40);
            this.txtTargetDirectory.Name = "txtTargetDirectory";
            this.txtTargetDirectory.Size = new System.Drawing.Size(208, 20);
            this.txtTargetDirectory.TabIndex = 16;
            this.txtTargetDirectory.Text = "";
            this.txtTargetDirectory.TextChanged += new System.EventHandler(this.txtTargetDirectory_TextChanged);
            // 
            // lblTargetDirectory
            // 
            this.lblTargetDirectory.Location = new System.Drawing.Point(8, 16);
            this.lblTargetDirectory.Name = "lblTargetDirectory";
            this.lblTargetDirectory.Size = new System.Drawing.Size(208, 20);
            this.lblTargetDirectory.TabIndex = 15;
            this.lblTargetDirectory.Text = "Target directory for re-assembled file:";
            this.lblTargetDirectory.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // btnTargetDirectoryBrowse
            // 
            this.btnTargetDirectoryBrowse.Location = new System.Drawing.Point(224, 40);
            this.btnTargetDirectoryBrowse.Name = "btnTargetDirectoryBrowse";
            this.btnTargetDirectoryBrowse.Size = new System.Drawing.Size(90, 24);
            this.btnTargetDirectoryBrowse.TabIndex = 14;
            this.btnTargetDirectoryBrowse.Text = "Browse";
            this.btnTargetDirectoryBrowse.Click += new System.EventHandler(this.btnTargetDirectoryBrowse_Click);
            // 
            // txtTargetFileName
            // 
            this.txtTargetFileName.Location = new System.Drawing.Point(8, 88);
            this.txtTargetFileName.Name = "txtTargetFileName";
            this.txtTargetFileName.Size = new System.Drawing.Size(208, 20);
            this.txtTargetFileName.TabIndex = 13;
            this.txtTargetFileName.Text = "";
            this.txtTargetFileName.TextChanged += new System.EventHandler(this.txtTargetFileName_TextChanged);
            // 
            // lblTargetFileName
            // 
            this.lblTargetFileName.Location = new System.Drawing.Point(8, 64);
            this.lblTargetFileName.Name = "lblTargetFileName";
            this.lblTargetFileName.Size = new System.Drawing.Size(208, 20);
            this.lblTargetFileName.TabIndex = 12;
            this.lblTargetFileName.Text = "Re-assembled File Name:";
            this.lblTargetFileName.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // grpSourceInfo
            // 
            this.grpSourceInfo.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnFileToUnSplitBrowse,
            this.txtFileNameToUnSplit,
            this.lblFileToUnSplit});
            this.grpSourceInfo.Location = new System.Drawing.Point(8, 8);
            this.grpSourceInfo.Name = "grpSourceInfo";
            this.grpSourceInfo.Size = new System.Drawing.Size(328, 72);
            this.grpSourceInfo.TabIndex = 19;
            this.grpSourceInfo.TabStop = false;
            this.grpSourceInfo.Text = "Source File";
            // 
            // btnFileToUnSplitBrowse
            // 
            this.btnFileToUnSplitBrowse.Location = new System.Drawing.Point(224, 40);
            this.btnFileToUnSplitBrowse.Name = "btnFileToUnSplitBrowse";
            this.btnFileToUnSplitBrowse.Size = new System.Drawing.Size(90, 24);
            this.btnFileToUnSplitBrowse.TabIndex = 7;
            this.btnFileToUnSplitBrowse.Text = "Browse";
            this.btnFileToUnSplitBrowse.Click += new System.EventHandler(this.btnFileToUnSplitBrowse_Click);
            // 
            // txtFileNameToUnSplit
            // 
            this.txtFileNameToUnSplit.Location = new System.Drawing.Point(8, 40);
            this.txtFileNameToUnSplit.Name = "txtFileNameToUnSplit";
            this.txtFileNameToUnSplit.Size = new System.Drawing.Size(208, 20);
            this.txtFileNameToUnSplit.TabIndex = 6;
            this.txtFileNameToUnSplit.Text = "";
            this.txtFileNameToUnSplit.TextChanged += new System.EventHandler(this.txtFileNameToUnSplit_TextChanged);
            // 
            // lblFileToUnSplit
            // 
            this.lblFileToUnSplit.Location = new System.Drawing.Point(8, 16);
            this.lblFileToUnSplit.Name = "lblFileToUnSplit";
            this.lblFileToUnSplit.Size = new System.Drawing.Size(208, 20);
            this.lblFileToUnSplit.TabIndex = 5;
            this.lblFileToUnSplit.Tag = "";
            this.lblFileToUnSplit.Text = "File to reassemble (1st in series):";
            this.lblFileToUnSplit.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // btnOptions
            // 
            this.btnOptions.Location = new System.Drawing.Point(344, 176);
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Size = new System.Drawing.Size(90, 24);
            this.btnOptions.TabIndex = 20;
            this.btnOptions.Text = "Options...";
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // frmMainUnSplit
            // 
            this.AcceptButton = this.btnGo;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnQuit;
            this.ClientSize = new System.Drawing.Size(442, 223);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnOptions,
            this.grpSourceInfo,
            this.grpTargetInfo,
            this.btnQuit,
            this.btnGo});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmMainUnSplit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Split It!  Reassembler";
            this.grpTargetInfo.ResumeLayout(false);
            this.grpSourceInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #region Button Events
        private void btnTargetDirectoryBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // Cancelling clears the directory, and the _ShowGo call that follows then disables
                // Go.
                FolderBrowser folderBrowse = new FolderBrowser();
                if (folderBrowse.ShowDialog() == DialogResult.OK)
                {
                    txtTargetDirectory.Text = folderBrowse.DirectoryPath;
                }
                else
                {
                    txtTargetDirectory.Text = "";
                }

                _ShowGo();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Application Error: " + ex, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void btnFileToUnSplitBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog fileBrowse = new OpenFileDialog();
                // The dialog opens at the root of the drive holding the current directory.
                fileBrowse.InitialDirectory = Directory.GetDirectoryRoot(Directory.GetCurrentDirectory());
                fileBrowse.Title = "Browse For File";
                fileBrowse.Filter = "SPLIT files (*.split1)|*.SPLIT1";
                fileBrowse.FilterIndex = 2;
                fileBrowse.RestoreDirectory = true;

                if (fileBrowse.ShowDialog() == DialogResult.OK)
                {
                    txtFileNameToUnSplit.Text = fileBrowse.FileName;
                }
                else
                {
                    txtFileNameToUnSplit.Text = "";
                }

                _ShowGo();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Application Error: " + ex, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void btnGo_Click(object sender, EventArgs e)
        {
            try
            {
                // The "split1" at the end of the path is removed, and piece names are rebuilt by
                // appending "split" plus a number. For example, "C:\x\movie.avi.split1" becomes
                // "C:\x\movie.avi." and the second piece is "C:\x\movie.avi.split2".
                string originalFileName = Regex.Replace(txtFileNameToUnSplit.Text, "split1$", "");
                // The exact path typed is tested first. If it is missing, the loop is skipped and
                // the count stays 0.
                bool isFile = File.Exists(txtFileNameToUnSplit.Text);
                giFinalFileNumber = 0;
                // Counts upward until a piece is missing, then steps back one. With split1 to
                // split3 present, 4 is tried, fails, and the count ends at 3. If the typed file
                // exists but does not end in split1, the first name tried does not match it, so
                // the count is 0.
                while (isFile == true)
                {
                    giFinalFileNumber++;
                    string fileName = originalFileName + "split" + giFinalFileNumber;

                    if (!File.Exists(fileName))
                    {
                        giFinalFileNumber--;
                        break;
                    }

                }
                string reassembleFileName = txtTargetDirectory.Text + "\\" + txtTargetFileName.Text;
                string sErrorMessage = "";

                // Checks run in order, so the disk-space check, which also sets glTotalFileSize,
                // runs only once the pieces and directory are valid. A count of 1 means a single
                // piece with nothing to join.
                if (giFinalFileNumber == 0)
                    sErrorMessage = "The file specified does not exist.";
                else if (giFinalFileNumber <= 1)
                    sErrorMessage = "There is not a series of files to re-assemble.";
                else if (!Directory.Exists(txtTargetDirectory.Text))
                    sErrorMessage = "The target directory does not exist.";
                else if (_CheckInsufficientDiskSpace(_CalculateTotalFileSize()))
                    sErrorMessage = "The target directory does not have enough drive space";

                bool bContinue = true;
                /* does file already exist? dialogue with user about it... */
                if (sErrorMessage != "")
                {
                    MessageBox.Show(sErrorMessage, "Invalid input", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    bContinue = false;
                }
                if (bContinue)
                {
                    // When the prompt option is off, response stays OK and the existing target is
                    // deleted without asking.
                    if (File.Exists(reassembleFileName))
                    {
                        DialogResult response = DialogResult.OK;
                        if (gfrmOptionMenu.OPT_GetPromptDelete())
                        response = MessageBox.Show(this,
                            "File " + reassembleFileName + " already exists. Continue?",
                            "File exists", 
                            MessageBoxButtons.OKCancel, 
                            MessageBoxIcon.Exclamation, 
                            MessageBoxDefaultButton.Button2);
                        if (response == DialogResult.OK)
                            File.Delete(reassembleFileName);
                        else
                        {
                            MessageBox.Show("Target file exists.  Please select another target file name.",
                                "File Exists", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            bContinue = false;
                        }
                    }
                }
                if (bContinue)
                {
                    SummaryForm summaryForm = new SummaryForm();
                    // Text for the summary names only the first and last pieces of the range.
                    string sSplitFiles = originalFileName + "split1 ... " + originalFileName + "split" + giFinalFileNumber;
                    summaryForm.FillSummary(txtTargetFileName.Text, txtTargetDirectory.Text, sSplitFiles);
                    if (summaryForm.ShowDialog() == DialogResult.Cancel)
                        bContinue = false;
                }
                /* make name of 'final' file, and split... */
                if (bContinue)
                {
                    ProgressWindow oProgressWindow = new ProgressWindow();
                    oProgressWindow.Text = "Unsplit";
                    // The progress window serves as the worker's progress callback. ShowDialog
                    // blocks this handler until the window is dismissed, so the measured time
                    // covers the whole copy, including any deletion of the pieces.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(_DoUnSplit), oProgressWindow);
                    DateTime begin = DateTime.Now;
                    oProgressWindow.ShowDialog();
                    DateTime end = DateTime.Now;
                    TimeSpan diff = end.Subtract(begin);
                    if (gbSuccess)
                    {
                        double totalSeconds = diff.TotalSeconds;
                        // For example, 209,715,200 bytes in 10 seconds gives 20,971,520 bytes per
                        // second, and dividing by c1Meg gives 20.00.
                        double bytesPerSecond = glTotalFileSize / totalSeconds;
                        double mbPerSecond = bytesPerSecond / c1Meg;
                        string successMessage = "File was unsplit successfully in " +
                            totalSeconds.ToString("N2") + " seconds at a rate of " +
                            mbPerSecond.ToString("N2") + " Mb/s";
                        MessageBox.Show(successMessage, "Unsplit complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Re-checks Go, because the worker may have cleared the source box after
                        // deleting the pieces.
                        _ShowGo();
                    }
                    else
                        MessageBox.Show("File was not split! Split interrupted.", "Unsplit interrupted", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Application Error: " + ex, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void btnQuit_Click(object sender, System.EventArgs e)
        {
            // Disposing the form closes it. The button is also the form's CancelButton, so Escape
            // takes the same path.
            Dispose();
        }
        #endregion

        #region Extra Methods
        private void _DoUnSplit(object status)
        {
            IProgressCallback callback;
            // The state object is the progress window queued by btnGo_Click, and `as` yields null
            // if it is not a progress callback.
            callback = status as IProgressCallback;
            // The worker rebuilds the same base name as btnGo_Click so that it opens the pieces
            // that were counted. The form's controls are read and written on its own thread.
            string originalFileName = (string)Invoke(new Func<string>(delegate { return Regex.Replace(txtFileNameToUnSplit.Text, "split1$", ""); }));
            try
            {
                // The flag starts true, and any error in the copy clears it here. It decides both
                // the success message and whether the pieces are deleted.
                gbSuccess = true;
                // Invoke reads the controls on the form's thread and returns the combined target
                // path to this worker.
                string reassembleFileName = (string)Invoke(new Func<string>(delegate { return txtTargetDirectory.Text + "\\" + txtTargetFileName.Text; }));
                callback.Begin(0, 100);
                // The target is deleted again here, so OpenOrCreate always starts from an empty
                // file.
                if (File.Exists(reassembleFileName))
                    File.Delete(reassembleFileName);
                fsTargetFile = new FileStream(reassembleFileName, FileMode.OpenOrCreate, FileAccess.Write);
                bwTargetFile = new BinaryWriter(fsTargetFile);
                int addOnCounter = 1;
                // The first piece is opened before the loop, and later pieces are opened inside it
                // as each one runs out.
                fsSourceFile = new FileStream(originalFileName + "split" + addOnCounter, FileMode.Open, FileAccess.Read);
                brSourceFile = new BinaryReader(fsSourceFile);
                callback.SetText("Unsplitting file " + originalFileName + "split" + addOnCounter + "  (" + addOnCounter + " of " + giFinalFileNumber + ")");
                long lFileLength = fsSourceFile.Length;
                // Progress is measured per piece. For a 5000-byte piece, lOnePercent is 50, and
                // each 50 bytes written advances the bar by one step. It is at least 1 byte.
                long lOnePercent = Math.Max(lFileLength / 100, 1);
                long lPosition = 0;
                long lPercent = 0;

                callback.StepTo((int)lPercent);
                // Buffer size comes from the options form, and each read takes at most this many
                // bytes.
                int bufSize = gfrmOptionMenu.OPT_GetNumberOfBytes();
                byte[] buffer = new byte[bufSize];
                callback.ReDraw();
                while (true)
                {
                    // Read returns 0 only when the current piece is exhausted, which either ends
                    // the copy or moves to the next piece.
                    int bytesRead = brSourceFile.Read(buffer, 0, bufSize);
                    if (bytesRead == 0)
                    {
                        // The copy ends only when the last counted piece is exhausted. If a middle
                        // piece is missing, opening it throws, and that is caught below as a
                        // failure.
                        if (addOnCounter == giFinalFileNumber)
                        {
                            break;
                        }
                        brSourceFile.Close();
                        fsSourceFile.Close();
                        brSourceFile = null;
                        fsSourceFile = null;
                        addOnCounter++;
                        fsSourceFile = new FileStream(originalFileName + "split" + addOnCounter, FileMode.Open, FileAccess.Read);
                        brSourceFile = new BinaryReader(fsSourceFile);
                        callback.SetText("Unsplitting file " + originalFileName + "split" + addOnCounter + "  (" + addOnCounter + " of " + giFinalFileNumber + ")");
                        // The position restarts so the progress bar counts from zero for each
                        // piece, while lOnePercent keeps the value taken from the first piece.
                        lPosition = 0;
                    }
                    else
                    {
                        bwTargetFile.Write(buffer, 0, bytesRead);
                        bwTargetFile.Flush();
                        lPosition += bytesRead;
                        // The percentage is bytes written from this piece divided by lOnePercent.
                        // For example, 2,500 bytes at 50 bytes per step gives 50.
                        lPercent = lPosition / lOnePercent;
                        callback.StepTo((int)lPercent);
                        // Sleep(0) yields the rest of the time slice after each write.
                        Thread.Sleep(0);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, such as a missing piece or an I/O error, clears the flag. Whatever
                // was written to the target before the failure is left on disk.
                gbSuccess = false;
            }
            finally
            {
                // Runs whatever the outcome: writer and reader are closed before their streams,
                // and every field is nulled for the next run.
                if (bwTargetFile != null)
                {
                    bwTargetFile.Close();
                    bwTargetFile = null;
                }
                if (brSourceFile != null)
                {
                    brSourceFile.Close();
                    brSourceFile = null;
                }
                if (fsTargetFile != null)
                {
                    fsTargetFile.Close();
                    fsTargetFile = null;
                }
                if (fsSourceFile != null)
                {
                    fsSourceFile.Close();
                    fsSourceFile = null;
                }
                // Pieces are deleted only when the box is checked and the copy succeeded, so a
                // failed run keeps every source piece.
                if (chkFileDelete.Checked == true && gbSuccess)
                {
                    for (int fileNumber = 1; fileNumber <= giFinalFileNumber; fileNumber++)
                    {
                        File.Delete(originalFileName + "split" + fileNumber);
                    }
                    // Clearing the source box on the form's thread fires its TextChanged handler,
                    // which updates the target boxes and re-runs _ShowGo.
                    Invoke((MethodInvoker)delegate { txtFileNameToUnSplit.Text = ""; });
                }
                // End tells the progress window that the work has finished.
                callback.End();
            }
        }
        /// <summary>
        /// Sums the sizes of pieces 1 to giFinalFileNumber and stores the total in glTotalFileSize.
        /// If reading a size throws, a message is shown, the field is left unchanged, and the
        /// partial sum is returned.
        /// </summary>
        private long _CalculateTotalFileSize()
        {
            long lTemp = 0;

            try
            {
                string originalFileName = Regex.Replace(txtFileNameToUnSplit.Text, "split1$", "");
                for (int fileNumber = 1; fileNumber <= giFinalFileNumber; fileNumber++)
                {
                    string Filename = originalFileName + "split" + fileNumber;
                    FileInfo oInfo = new FileInfo(Filename);
                    lTemp += oInfo.Length;
                }
                glTotalFileSize = lTemp;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Application Error 2: " + ex, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return lTemp;
        }

        private bool _CheckInsufficientDiskSpace(long lTotalFileSize)
        {
            bool returnCode = false;

            try
            {
                string queryString = "win32_logicaldisk.deviceid=";
                // Keeps only the first two characters of the directory, the drive letter and
                // colon. For example, "D:\Data" gives the WMI path
                // win32_logicaldisk.deviceid="D:".
                string directoryToPath = "\"" + txtTargetDirectory.Text.Remove(2, txtTargetDirectory.Text.Length - 2) + "\"";
                queryString += directoryToPath;
                ManagementObject drivespace = new ManagementObject(queryString);
                drivespace.Get();

                ulong lFreeSize = (ulong)(drivespace.Properties["FreeSpace"].Value);
                ulong lTotalSize = Convert.ToUInt64(lTotalFileSize);
                // Needing exactly the free space also counts as too little, and any error in the
                // query above is treated as too little as well.
                if (lTotalSize >= lFreeSize)
                    returnCode = true;
            }
            catch (Exception ex)
            {
                returnCode = true;
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return returnCode;
        }
        /// <summary>
		/// internal function for centring child forms inside a parent
		/// (mainly so we might add an offset, but only if it makes the child window fit on the screen) :
		/// </summary>
		/// <param name="iLeft"></param>
		/// <param name="iWidth"></param>
		public void USPL_CentreForm(int iLeft, int iWidth, int iTop, int iHeight)
		{
			// Centres this form on the given rectangle. With iLeft 100, iWidth 800 and a form
			// width of 400, the new left is 100 + 400 - 200 = 300. Negative results are clamped to
			// 0.
			int iLeftCalc = iLeft + (iWidth / 2);
			int iNewLeft = iLeftCalc - (this.Width / 2);
			if (iNewLeft < 0) iNewLeft = 0;

			int iTopCalc = iTop + (iHeight / 2);
			int iNewTop = iTopCalc - (this.Height / 2);
			if (iNewTop < 0) iNewTop = 0;

			this.Left = iNewLeft ;
			this.Top = iNewTop ;
		}
        /// <summary>
        /// Called after every input change and browse. Go is enabled only when the directory
        /// exists, the source file exists and a target name has been entered.
        /// </summary>
        private void _ShowGo()
        {
            bool bShowGo = true;

            if (!Directory.Exists(txtTargetDirectory.Text))
                bShowGo = false;

            if (!File.Exists(txtFileNameToUnSplit.Text))
                bShowGo = false;

            if (txtTargetFileName.Text == "")
                bShowGo = false;

            if (bShowGo)
                btnGo.Enabled = true;
            else
                btnGo.Enabled = false;

        }
        #endregion

        #region Event Triggers
        private void txtTargetFileName_TextChanged(object sender, System.EventArgs e)
        {
            _ShowGo();
        }

        private void txtTargetDirectory_TextChanged(object sender, System.EventArgs e)
        {
            _ShowGo();
        }

        private void txtFileNameToUnSplit_TextChanged(object sender, System.EventArgs e)
        {
            // Derives the target from the source path. "C:\x\movie.avi.split1" loses ".split1",
            // its last path segment "movie.avi" becomes the name, and removing "movie.avi.split1"
            // from the path leaves "C:\x\" as the directory.
            string sTempString = txtFileNameToUnSplit.Text.Replace(".split1", "");
            txtTargetFileName.Text = sTempString.Split('\\', Path.DirectorySeparatorChar)[sTempString.Split('\\', Path.DirectorySeparatorChar).Length - 1];
            txtTargetDirectory.Text = txtFileNameToUnSplit.Text.Replace(txtTargetFileName.Text + ".split1","");
            _ShowGo();
        }

        private void btnOptions_Click(object sender, EventArgs e)
        {
            // The same options instance is shown each time, so its values carry over between runs.
            gfrmOptionMenu.ShowDialog();
        }
        #endregion
    }
}
