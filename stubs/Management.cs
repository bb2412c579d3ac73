/*
 * Stand-in for the part of System.Management (Windows' WMI) that the program calls: a
 * Win32_LogicalDisk object, win32_logicaldisk.deviceid="X:", whose Get() reads the drive's
 * FreeSpace. Mono's own System.Management does not implement Get(), so the free bytes come from
 * a DriveInfo for the root of the device id named in the path.
 */
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
	public class ManagementObject
	{
		private string sPath;
		private PropertyDataCollection properties = new PropertyDataCollection();

		public ManagementObject( string path )
		{
			sPath = path;
		}

		public PropertyDataCollection Properties
		{
			get { return properties; }
		}

		public void Get()
		{
			// The device id stands between the quotes: win32_logicaldisk.deviceid="C:".
			int iStart = sPath.IndexOf( '"' ) + 1;
			string sDeviceId = sPath.Substring( iStart, sPath.LastIndexOf( '"' ) - iStart );
			DriveInfo drive = new DriveInfo( Path.GetPathRoot( sDeviceId ) );
			properties.Set( "FreeSpace", (ulong)drive.AvailableFreeSpace );
		}
	}

	public class PropertyDataCollection
	{
		private Dictionary<string, PropertyData> values = new Dictionary<string, PropertyData>( StringComparer.OrdinalIgnoreCase );

		public PropertyData this[string propertyName]
		{
			get { return values[propertyName]; }
		}

		internal void Set( string propertyName, object value )
		{
			values[propertyName] = new PropertyData( value );
		}
	}

	public class PropertyData
	{
		private object oValue;

		internal PropertyData( object value )
		{
			oValue = value;
		}

		public object Value
		{
			get { return oValue; }
		}
	}
}
