/*
 * Keeps a form's window state between runs in a registry key under HKEY_CURRENT_USER. When the
 * parent form loads, the key is opened (and created on a first run), the form is put back at its
 * stored position, size and window state, and LoadStateEvent lets the form read its own values.
 * When the form is closing, its normal position and size and its window state are stored, and
 * SaveStateEvent lets the form write its own values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace RestoreFormState
{
	public class PersistWindowState
	{
		public delegate void WindowStateDelegate( object sender, RegistryKey key );
		public event WindowStateDelegate LoadStateEvent;
		public event WindowStateDelegate SaveStateEvent;

		private Form m_parent;
		private string m_regPath;

		public Form Parent
		{
			get { return m_parent; }
			set
			{
				m_parent = value;
				m_parent.Load += new EventHandler( OnLoad );
				m_parent.Closing += new CancelEventHandler( OnClosing );
			}
		}

		public string RegistryPath
		{
			get { return m_regPath; }
			set { m_regPath = value; }
		}

		private void OnLoad( object sender, EventArgs e )
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey( m_regPath );
			object left = key.GetValue( "Left" );
			object top = key.GetValue( "Top" );
			object width = key.GetValue( "Width" );
			object height = key.GetValue( "Height" );
			object windowState = key.GetValue( "WindowState" );
			if( left != null && top != null && width != null && height != null )
			{
				m_parent.StartPosition = FormStartPosition.Manual;
				m_parent.Bounds = new Rectangle( (int)left, (int)top, (int)width, (int)height );
			}
			if( windowState != null )
				m_parent.WindowState = (FormWindowState)(int)windowState;
			if( LoadStateEvent != null )
				LoadStateEvent( this, key );
			key.Close();
		}

		private void OnClosing( object sender, CancelEventArgs e )
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey( m_regPath );
			// A minimized or maximized form keeps its normal place in RestoreBounds.
			Rectangle bounds = m_parent.WindowState == FormWindowState.Normal ? m_parent.Bounds : m_parent.RestoreBounds;
			key.SetValue( "Left", bounds.Left );
			key.SetValue( "Top", bounds.Top );
			key.SetValue( "Width", bounds.Width );
			key.SetValue( "Height", bounds.Height );
			key.SetValue( "WindowState", (int)m_parent.WindowState );
			if( SaveStateEvent != null )
				SaveStateEvent( this, key );
			key.Close();
		}
	}
}
