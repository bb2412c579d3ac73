/*
 * Stand-in for MWA.Progress, a progress-window library that is not in this repository. The caller
 * queues its work on a pool thread with a ProgressWindow as the state and then shows the window
 * with ShowDialog; the work reports through IProgressCallback from the pool thread. Each call is
 * carried over to the window's own thread, Begin first waits until the window is shown, and End
 * closes the window so that ShowDialog returns.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace MWA.Progress
{
	public interface IProgressCallback
	{
		void Begin( int minimum, int maximum );
		void SetText( string text );
		void StepTo( int val );
		void ReDraw();
		void End();
	}

	public class ProgressWindow : System.Windows.Forms.Form, IProgressCallback
	{
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.ProgressBar progressBar;
		private ManualResetEvent shown = new ManualResetEvent( false );

		public ProgressWindow()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblText = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// lblText
			// 
			this.lblText.Location = new System.Drawing.Point(8, 8);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(376, 32);
			this.lblText.TabIndex = 0;
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(8, 48);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(376, 24);
			this.progressBar.TabIndex = 1;
			// 
			// ProgressWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 81);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.progressBar,
																		  this.lblText});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ProgressWindow";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
		#endregion

		protected override void OnShown( EventArgs e )
		{
			base.OnShown( e );
			shown.Set();
		}

		public void Begin( int minimum, int maximum )
		{
			shown.WaitOne();
			Invoke( (MethodInvoker)delegate
			{
				progressBar.Minimum = minimum;
				progressBar.Maximum = maximum;
				progressBar.Value = minimum;
			} );
		}

		public void SetText( string text )
		{
			Invoke( (MethodInvoker)delegate { lblText.Text = text; } );
		}

		public void StepTo( int val )
		{
			Invoke( (MethodInvoker)delegate
			{
				progressBar.Value = Math.Min( Math.Max( val, progressBar.Minimum ), progressBar.Maximum );
			} );
		}

		public void ReDraw()
		{
			Invoke( (MethodInvoker)delegate { Refresh(); } );
		}

		public void End()
		{
			Invoke( (MethodInvoker)delegate { Close(); } );
		}
	}
}
