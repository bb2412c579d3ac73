/*
 * A progress window that the caller drives step by step. Each UpdateFeedback call moves the bar
 * one unit on a 0 to 100 scale. ResetProgressBar returns it to zero for the next pass, and
 * UpdateStatusBar replaces the status line text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace feedbackInfo
{
	public class FeedbackInfo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.StatusBar statusBarFeedback;
		private System.Windows.Forms.ProgressBar progressBarFeedback;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FeedbackInfo()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		
			// With Maximum 100 and Step 1, each UpdateFeedback adds one percent, so 100 calls fill
			// the bar. PerformStep stops at Maximum, so further calls leave it at 100 until
			// ResetProgressBar.
			progressBarFeedback.Visible = true;
			progressBarFeedback.Minimum = 0;
			progressBarFeedback.Maximum = 100; 
			progressBarFeedback.Value = 0;
			progressBarFeedback.Step = 1;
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

		public void UpdateFeedback()
		{
			progressBarFeedback.PerformStep();
		}
		public void UpdateStatusBar(string sStatusBarInfo)
		{
			statusBarFeedback.Text = sStatusBarInfo;
		}
		/// <summary>
		/// Clears only the bar. The status text keeps its last value until UpdateStatusBar is
		/// called again.
		/// </summary>
		public void ResetProgressBar()
		{
			progressBarFeedback.Value = 0;
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.statusBarFeedback = new System.Windows.Forms.StatusBar();
			this.progressBarFeedback = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// statusBarFeedback
			// 
			this.statusBarFeedback.Location = new System.Drawing.Point(0, 55);
			this.statusBarFeedback.Name = "statusBarFeedback";
			this.statusBarFeedback.Size = new System.Drawing.Size(408, 22);
			this.statusBarFeedback.TabIndex = 0;
			// 
			// progressBarFeedback
			// 
			this.progressBarFeedback.Location = new System.Drawing.Point(16, 16);
			this.progressBarFeedback.Name = "progressBarFeedback";
			this.progressBarFeedback.Size = new System.Drawing.Size(376, 24);
			this.progressBarFeedback.TabIndex = 1;
			// 
			// FeedbackInfo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(408, 77);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.progressBarFeedback,
																		  this.statusBarFeedback});
			this.Name = "FeedbackInfo";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Progress info....";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
