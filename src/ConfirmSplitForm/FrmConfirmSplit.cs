/*
 * A confirmation dialog that shows a pending split's details before it runs. The caller first
 * fills five read-only text boxes through CompleteConfirmForm. The user then answers through Ok or
 * Cancel, or through Enter and Escape, which AcceptButton and CancelButton map to those buttons.
 * The answer reaches the caller through DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
 
namespace ConfirmSplitForm
{
	public class frmConfirmSplit : Form
	{
		private System.Windows.Forms.Label lblSourceFile;
		private System.Windows.Forms.Label lblTargetDirectory;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtSourceFile;
		private System.Windows.Forms.TextBox txtSourceFileSize;
		private System.Windows.Forms.TextBox txtSplitFileNames;
		private System.Windows.Forms.TextBox txtSplitFileSize;
		private System.Windows.Forms.TextBox txtTargetDirectory;
		private System.Windows.Forms.Label lblSplitFileNames;
		private System.Windows.Forms.Label lblSplitFileSize;
		private System.Windows.Forms.Label lblSourceFileSize;
		/// <summary>
		///    Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmConfirmSplit()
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
            this.lblSourceFile = new System.Windows.Forms.Label();
            this.lblTargetDirectory = new System.Windows.Forms.Label();
            this.lblSplitFileNames = new System.Windows.Forms.Label();
            this.lblSourceFileSize = new System.Windows.Forms.Label();
            this.lblSplitFileSize = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtSourceFile = new System.Windows.Forms.TextBox();
            this.txtSourceFileSize = new System.Windows.Forms.TextBox();
            this.txtSplitFileNames = new System.Windows.Forms.TextBox();
            this.txtSplitFileSize = new System.Windows.Forms.TextBox();
            this.txtTargetDirectory = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblSourceFile
            // 
            this.lblSourceFile.Location = new System.Drawing.Point(8, 16);
            this.lblSourceFile.Name = "lblSourceFile";
            this.lblSourceFile.Size = new System.Drawing.Size(120, 20);
            this.lblSourceFile.TabIndex = 0;
            this.lblSourceFile.Text = "File to split:";
            this.lblSourceFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblTargetDirectory
            // 
            this.lblTargetDirectory.Location = new System.Drawing.Point(8, 144);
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
            // lblSourceFileSize
            // 
            this.lblSourceFileSize.Location = new System.Drawing.Point(8, 48);
            this.lblSourceFileSize.Name = "lblSourceFileSize";
            this.lblSourceFileSize.Size = new System.Drawing.Size(120, 20);
            this.lblSourceFileSize.TabIndex = 3;
            this.lblSourceFileSize.Text = "File to split size (MB):";
            this.lblSourceFileSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSplitFileSize
            // 
            this.lblSplitFileSize.Location = new System.Drawing.Point(8, 112);
            this.lblSplitFileSize.Name = "lblSplitFileSize";
            this.lblSplitFileSize.Size = new System.Drawing.Size(120, 20);
            this.lblSplitFileSize.TabIndex = 4;
            this.lblSplitFileSize.Text = "Split file size (MB):";
            this.lblSplitFileSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnOk.Location = new System.Drawing.Point(48, 184);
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
            this.btnCancel.Location = new System.Drawing.Point(176, 184);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtSourceFile
            // 
            this.txtSourceFile.Location = new System.Drawing.Point(136, 16);
            this.txtSourceFile.Name = "txtSourceFile";
            this.txtSourceFile.ReadOnly = true;
            this.txtSourceFile.Size = new System.Drawing.Size(180, 20);
            this.txtSourceFile.TabIndex = 12;
            this.txtSourceFile.Text = "";
            // 
            // txtSourceFileSize
            // 
            this.txtSourceFileSize.Location = new System.Drawing.Point(136, 48);
            this.txtSourceFileSize.Name = "txtSourceFileSize";
            this.txtSourceFileSize.ReadOnly = true;
            this.txtSourceFileSize.Size = new System.Drawing.Size(180, 20);
            this.txtSourceFileSize.TabIndex = 13;
            this.txtSourceFileSize.Text = "";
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
            // txtSplitFileSize
            // 
            this.txtSplitFileSize.Location = new System.Drawing.Point(136, 112);
            this.txtSplitFileSize.Name = "txtSplitFileSize";
            this.txtSplitFileSize.ReadOnly = true;
            this.txtSplitFileSize.Size = new System.Drawing.Size(180, 20);
            this.txtSplitFileSize.TabIndex = 15;
            this.txtSplitFileSize.Text = "";
            // 
            // txtTargetDirectory
            // 
            this.txtTargetDirectory.Location = new System.Drawing.Point(136, 144);
            this.txtTargetDirectory.Name = "txtTargetDirectory";
            this.txtTargetDirectory.ReadOnly = true;
            this.txtTargetDirectory.Size = new System.Drawing.Size(180, 20);
            this.txtTargetDirectory.TabIndex = 16;
            this.txtTargetDirectory.Text = "";
            // 
            // frmConfirmSplit
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(322, 213);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
this.txtTargetDirectory,
this.txtSplitFileSize,
this.txtSplitFileNames,
this.txtSourceFileSize,
this.txtSourceFile,
this.btnCancel,
this.btnOk,
this.lblSplitFileSize,
this.lblSourceFileSize,
this.lblSplitFileNames,
this.lblTargetDirectory,
this.lblSourceFile});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MinimizeBox = false;
            this.Name = "frmConfirmSplit";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Is this correct?";
            this.ResumeLayout(false);

        }
        #endregion

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// DialogResult must be set before closing: a modal form closed without it reports
			// Cancel, so the caller would never see OK.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// The designer already gives btnCancel DialogResult.Cancel, so this line repeats that
			// value. Escape reaches this handler through CancelButton.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Copies the strings unchanged, with no formatting or checks, so sizes must arrive already
		/// in the MB units the labels name. Call this before the form is shown so the boxes are
		/// filled when it appears.
		/// </summary>
		public void CompleteConfirmForm(string strSourceFile, string strSourceFileSize,
			string strSplitFileNames, string strSplitFileSize, string strTargetDir)
		{
			txtSourceFile.Text = strSourceFile;
			txtSourceFileSize.Text = strSourceFileSize;
			txtSplitFileNames.Text = strSplitFileNames;
			txtSplitFileSize.Text = strSplitFileSize;
			txtTargetDirectory.Text = strTargetDir;
		}
	}
}
