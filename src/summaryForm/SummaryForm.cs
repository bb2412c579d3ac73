/*
 * The Reassembler's confirmation dialog, the counterpart of ConfirmSplitForm.frmConfirmSplit. The
 * caller fills three read-only text boxes through FillSummary: the re-assembled file's name, its
 * target directory and the pieces to join. The user answers through Ok or Cancel, or through Enter
 * and Escape, and the answer reaches the caller through DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace summaryForm
{
	/// <summary>
	/// The dialog keeps no state beyond what FillSummary puts in the boxes; the user's answer lives
	/// only in DialogResult.
	/// </summary>
	public class SummaryForm : Form
	{
		private System.Windows.Forms.Label lblTargetFileName;
		private System.Windows.Forms.Label lblTargetDirectory;
		private System.Windows.Forms.Label lblSplitFileNames;
		/// <summary>
		/// The three boxes are read-only, so the user can read and scroll the text but cannot
		/// change what the caller passed in.
		/// </summary>
		private System.Windows.Forms.TextBox txtTargetFileName;
		private System.Windows.Forms.TextBox txtTargetDirectory;
		private System.Windows.Forms.TextBox txtSplitFileNames;
		/// <summary>
		/// Tab indexes 10 and 11 sit below the boxes' 12 to 14, and labels cannot take focus, so Ok
		/// has the focus when the dialog opens.
		/// </summary>
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		///    Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SummaryForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components stays null here because InitializeComponent never creates it, so only
				// the base class disposes anything.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
        /// <summary>
        ///    Required method for Designer support - do not modify
        ///    the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTargetFileName = new System.Windows.Forms.Label();
            this.lblTargetDirectory = new System.Windows.Forms.Label();
            this.lblSplitFileNames = new System.Windows.Forms.Label();
            this.txtTargetFileName = new System.Windows.Forms.TextBox();
            this.txtTargetDirectory = new System.Windows.Forms.TextBox();
            this.txtSplitFileNames = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTargetFileName
            // 
            this.lblTargetFileName.Location = new System.Drawing.Point(8, 16);
            this.lblTargetFileName.Name = "lblTargetFileName";
            this.lblTargetFileName.Size = new System.Drawing.Size(120, 20);
            this.lblTargetFileName.TabIndex = 0;
            this.lblTargetFileName.Text = "Re-assembled file:";
            this.lblTargetFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTargetDirectory
            // 
            this.lblTargetDirectory.Location = new System.Drawing.Point(8, 48);
            this.lblTargetDirectory.Name = "lblTargetDirectory";
            this.lblTargetDirectory.Size = new System.Drawing.Size(120, 20);
            this.lblTargetDirectory.TabIndex = 1;
            this.lblTargetDirectory.Text = "Target Directory:";
            this.lblTargetDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSplitFileNames
            // 
            this.lblSplitFileNames.Location = new System.Drawing.Point(8, 80);
            this.lblSplitFileNames.Name = "lblSplitFileNames";
            this.lblSplitFileNames.Size = new System.Drawing.Size(120, 20);
            this.lblSplitFileNames.TabIndex = 2;
            this.lblSplitFileNames.Text = "Split file names:";
            this.lblSplitFileNames.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTargetFileName
            // 
            this.txtTargetFileName.Location = new System.Drawing.Point(136, 16);
            this.txtTargetFileName.Name = "txtTargetFileName";
            this.txtTargetFileName.ReadOnly = true;
            this.txtTargetFileName.Size = new System.Drawing.Size(180, 20);
            this.txtTargetFileName.TabIndex = 12;
            this.txtTargetFileName.Text = "";
            // 
            // txtTargetDirectory
            // 
            this.txtTargetDirectory.Location = new System.Drawing.Point(136, 48);
            this.txtTargetDirectory.Name = "txtTargetDirectory";
            this.txtTargetDirectory.ReadOnly = true;
            this.txtTargetDirectory.Size = new System.Drawing.Size(180, 20);
            this.txtTargetDirectory.TabIndex = 13;
            this.txtTargetDirectory.Text = "";
            // 
            // txtSplitFileNames
            // 
            this.txtSplitFileNames.Location = new System.Drawing.Point(136, 80);
            this.txtSplitFileNames.Name = "txtSplitFileNames";
            this.txtSplitFileNames.ReadOnly = true;
            this.txtSplitFileNames.Size = new System.Drawing.Size(180, 20);
            this.txtSplitFileNames.TabIndex = 14;
            this.txtSplitFileNames.Text = "";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnOk.Location = new System.Drawing.Point(48, 120);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(96, 23);
            this.btnOk.TabIndex = 10;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(176, 120);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // SummaryForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(322, 153);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
this.txtSplitFileNames,
this.txtTargetDirectory,
this.txtTargetFileName,
this.btnCancel,
this.btnOk,
this.lblSplitFileNames,
this.lblTargetDirectory,
this.lblTargetFileName});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MinimizeBox = false;
            this.Name = "SummaryForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Is this correct?";
            this.ResumeLayout(false);

        }
        #endregion

		/// <summary>
		/// Ok has no DialogResult of its own in the designer, so OK is set here; Enter reaches this
		/// handler too because Ok is the AcceptButton.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Escape runs this handler as well because Cancel is the CancelButton; either way the
		/// caller sees Cancel.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Copies the strings unchanged into the read-only boxes. Call this before the form is
		/// shown.
		/// </summary>
		public void FillSummary(string strTargetFileName, string strTargetDir, string strSplitFileNames)
		{
			// A null or empty string leaves a box blank; the split names arrive as one string and
			// show on a single line.
			txtTargetFileName.Text = strTargetFileName;
			txtTargetDirectory.Text = strTargetDir;
			txtSplitFileNames.Text = strSplitFileNames;
		}
	}
}
