/*
 * A launcher form hides itself while a split or reassemble dialog runs modally over its position,
 * then shows itself again when that dialog closes. A PersistWindowState object, set up in the
 * constructor, is given this form and cRegistryPath, and calls LoadState and SaveState with a
 * registry key so that m_data is kept between runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RestoreFormState;

namespace SplitUtil
{
	public class frmSplitIt : System.Windows.Forms.Form
	{
		#region Save and Restore settings procs
		//
		// To persist various window states...
		private int m_data = 34;
		// form object...
		private PersistWindowState m_windowState;
		// this is the Registry location where we stuff our information
		public const String cRegistryPath = @"Software\quatadex\splitit";
		#endregion
		#region windows designer defaults
		private System.Windows.Forms.Button btnQuit;
		private System.Windows.Forms.GroupBox grpChoices;
		private System.Windows.Forms.Button btnUnSplit;
		private System.Windows.Forms.Button btnSplit;
		private System.ComponentModel.Container components = null;

		public frmSplitIt()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			#region Save/Restore Settings content...
			// initiate the object...
			m_windowState = new PersistWindowState();

			// set the parent form for this state object...
			m_windowState.Parent = this; // set the window state persistance object's parent form...

			// for the time being we are saving to the Registry versus a ini file.
			m_windowState.RegistryPath = cRegistryPath;
			// wire up events for loading and saving
			m_windowState.LoadStateEvent +=new PersistWindowState.WindowStateDelegate(LoadState);
			// Both handlers use the same value name, so whatever SaveState writes is what
			// LoadState reads back.
			m_windowState.SaveStateEvent +=new PersistWindowState.WindowStateDelegate(SaveState);
			#endregion

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnQuit = new System.Windows.Forms.Button();
			this.grpChoices = new System.Windows.Forms.GroupBox();
			this.btnUnSplit = new System.Windows.Forms.Button();
			this.btnSplit = new System.Windows.Forms.Button();
			this.grpChoices.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnQuit
			// 
			this.btnQuit.Location = new System.Drawing.Point(16, 136);
			this.btnQuit.Name = "btnQuit";
			this.btnQuit.Size = new System.Drawing.Size(144, 32);
			this.btnQuit.TabIndex = 3;
			this.btnQuit.Text = "Quit";
			this.btnQuit.Click += new System.EventHandler(this.btnQuit_Click);
			// 
			// grpChoices
			// 
			this.grpChoices.Controls.Add(this.btnUnSplit);
			this.grpChoices.Controls.Add(this.btnSplit);
			this.grpChoices.Location = new System.Drawing.Point(8, 8);
			this.grpChoices.Name = "grpChoices";
			this.grpChoices.Size = new System.Drawing.Size(160, 104);
			this.grpChoices.TabIndex = 4;
			this.grpChoices.TabStop = false;
			this.grpChoices.Text = "What do you want to do?";
			// 
			// btnUnSplit
			// 
			this.btnUnSplit.Location = new System.Drawing.Point(8, 64);
			this.btnUnSplit.Name = "btnUnSplit";
			this.btnUnSplit.Size = new System.Drawing.Size(144, 32);
			this.btnUnSplit.TabIndex = 3;
			this.btnUnSplit.Text = "Reassemble a file";
			this.btnUnSplit.Click += new System.EventHandler(this.btnUnSplit_Click);
			// 
			// btnSplit
			// 
			this.btnSplit.Location = new System.Drawing.Point(8, 24);
			this.btnSplit.Name = "btnSplit";
			this.btnSplit.Size = new System.Drawing.Size(144, 32);
			this.btnSplit.TabIndex = 2;
			this.btnSplit.Text = "Disassemble a file";
			this.btnSplit.Click += new System.EventHandler(this.btnSplit_Click);
			// 
			// frmSplitIt
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(176, 173);
			this.Controls.Add(this.grpChoices);
			this.Controls.Add(this.btnQuit);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(182, 198);
			this.MinimumSize = new System.Drawing.Size(182, 198);
			this.Name = "frmSplitIt";
			this.Text = "Split It! v1.0 - B003";
			this.grpChoices.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		// entry point for this project...
		[STAThread]
		static void Main() 
		{
			// Run keeps the message loop going until this form closes.
			Application.Run(new frmSplitIt());
		}
		//////////////////////////////////////////////
		private void LoadState(object sender, Microsoft.Win32.RegistryKey key)
		{
			// If the value is missing, GetValue returns the current m_data, so a first run keeps
			// 34; a stored value that is not an int makes the cast throw.
			m_data = (int) key.GetValue("m_data", m_data);
		}

		private void SaveState(object sender, Microsoft.Win32.RegistryKey key)
		{
			// Stored as an int so that the cast in LoadState works on the next run.
			key.SetValue("m_data", m_data);
		}
		//////////////////////////////////////////////
		private void btnSplit_Click(object sender, System.EventArgs e)
		{
            disassembler.frmMainSplit frm = new disassembler.frmMainSplit();
			this.Hide();
			// This form's left, width, top and height are passed so the dialog can place itself
			// over the launcher.
			frm.SPL_CentreForm (this.Left, this.Width, this.Top, this.Height);
			// ShowDialog blocks until the dialog closes, so Show runs only after the user is done.
			frm.ShowDialog ();
			frm.Dispose ();
			this.Show ();
		}

		private void btnUnSplit_Click(object sender, System.EventArgs e)
		{
            reassembler.frmMainUnSplit frm = new reassembler.frmMainUnSplit();
			this.Hide();
			// Same hide, place, show modally and reshow order as btnSplit_Click.
			frm.USPL_CentreForm (this.Left, this.Width, this.Top, this.Height);
			frm.ShowDialog ();
			frm.Dispose ();
			this.Show ();
		}

		private void btnQuit_Click(object sender, System.EventArgs e)
		{
			this.Close();
			// Exit also ends the message loop if other forms are still open.
			Application.Exit();
		}
	}
}
