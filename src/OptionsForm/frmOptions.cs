/*
 * The Options dialog of the Disassembler and the Reassembler. Its three settings live under the
 * registry key the caller names, below HKEY_CURRENT_USER: whether to ask before existing files are
 * deleted, how many bytes each copy reads and writes at a time, and whether a split also writes a
 * join batch file. Ok stores what the dialog shows; any other close puts it back to the stored
 * values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace OptionsForm
{
	public class frmOptions : Form
	{
		private System.Windows.Forms.CheckBox chkPromptDelete;
		private System.Windows.Forms.CheckBox chkDoBatch;
		private System.Windows.Forms.Label lblNumberOfBytes;
		private System.Windows.Forms.NumericUpDown nudNumberOfBytes;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private string sRegistryPath;
		/// <summary>
		///    Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmOptions( string sRegistryPath )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.sRegistryPath = sRegistryPath;
			_LoadOptions();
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
            this.chkPromptDelete = new System.Windows.Forms.CheckBox();
            this.chkDoBatch = new System.Windows.Forms.CheckBox();
            this.lblNumberOfBytes = new System.Windows.Forms.Label();
            this.nudNumberOfBytes = new System.Windows.Forms.NumericUpDown();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudNumberOfBytes)).BeginInit();
            this.SuspendLayout();
            // 
            // chkPromptDelete
            // 
            this.chkPromptDelete.Location = new System.Drawing.Point(16, 16);
            this.chkPromptDelete.Name = "chkPromptDelete";
            this.chkPromptDelete.Size = new System.Drawing.Size(288, 20);
            this.chkPromptDelete.TabIndex = 0;
            this.chkPromptDelete.Text = "Ask before deleting existing files";
            // 
            // chkDoBatch
            // 
            this.chkDoBatch.Location = new System.Drawing.Point(16, 48);
            this.chkDoBatch.Name = "chkDoBatch";
            this.chkDoBatch.Size = new System.Drawing.Size(288, 20);
            this.chkDoBatch.TabIndex = 1;
            this.chkDoBatch.Text = "Write a batch file that joins the pieces";
            // 
            // lblNumberOfBytes
            // 
            this.lblNumberOfBytes.Location = new System.Drawing.Point(16, 80);
            this.lblNumberOfBytes.Name = "lblNumberOfBytes";
            this.lblNumberOfBytes.Size = new System.Drawing.Size(160, 20);
            this.lblNumberOfBytes.TabIndex = 2;
            this.lblNumberOfBytes.Text = "Bytes to read at a time:";
            this.lblNumberOfBytes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudNumberOfBytes
            // 
            this.nudNumberOfBytes.Location = new System.Drawing.Point(184, 80);
            this.nudNumberOfBytes.Maximum = new decimal(new int[] {
            1048576,
            0,
            0,
            0});
            this.nudNumberOfBytes.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudNumberOfBytes.Name = "nudNumberOfBytes";
            this.nudNumberOfBytes.Size = new System.Drawing.Size(120, 20);
            this.nudNumberOfBytes.TabIndex = 3;
            this.nudNumberOfBytes.Value = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(48, 120);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(96, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(176, 120);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            // 
            // frmOptions
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(322, 153);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
this.btnCancel,
this.btnOk,
this.nudNumberOfBytes,
this.lblNumberOfBytes,
this.chkDoBatch,
this.chkPromptDelete});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MinimizeBox = false;
            this.Name = "frmOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmOptions_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.nudNumberOfBytes)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

		public bool OPT_GetPromptDelete()
		{
			return chkPromptDelete.Checked;
		}

		public int OPT_GetNumberOfBytes()
		{
			return (int)nudNumberOfBytes.Value;
		}

		public bool OPT_DoBatch()
		{
			return chkDoBatch.Checked;
		}

		// Absent values give the defaults: prompt on, batch file on, 65,536 bytes.
		private void _LoadOptions()
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey( sRegistryPath );
			chkPromptDelete.Checked = (int)key.GetValue( "PromptDelete", 1 ) != 0;
			chkDoBatch.Checked = (int)key.GetValue( "DoBatch", 1 ) != 0;
			nudNumberOfBytes.Value = (int)key.GetValue( "NumberOfBytes", 65536 );
			key.Close();
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey( sRegistryPath );
			key.SetValue( "PromptDelete", chkPromptDelete.Checked ? 1 : 0 );
			key.SetValue( "DoBatch", chkDoBatch.Checked ? 1 : 0 );
			key.SetValue( "NumberOfBytes", (int)nudNumberOfBytes.Value );
			key.Close();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		// Cancel, Escape and the close box all end here without OK: what the dialog shows goes
		// back to the stored values.
		private void frmOptions_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if( this.DialogResult != DialogResult.OK )
				_LoadOptions();
		}
	}
}
