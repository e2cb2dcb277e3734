/*
 * Decides whether a sensor device matches the exported device type, unwrapping MultiSensorDevice
 * containers recursively so that a composite is judged by its member devices; IsMouseDevice
 * applies the same unwrapping only to detect mice.
 */
using Godot;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using Godot.Bridge;

namespace Welnevio
{
	[Tool]
	[GlobalClass]
	[Icon( "res://addons/welnevio_action_library/Icons/SensorGroup.svg" ) ]
	public partial class DefaultSensorDeviceSelector : SensorDeviceSelector
	{
		/// <summary>
		/// Set in the editor, GamePad by default, and read on every Selects call.
		/// </summary>
		[Export()]
		public DefaultSensorDeviceSelector.DefaultDeviceType deviceType = DefaultSensorDeviceSelector.DefaultDeviceType.GamePad;
	
		public static bool IsMouseDevice( SensorDevice device )
		{
			if( device is MouseDevice ) return true;
	
			if( device is MultiSensorDevice multi )
			{
				return Arrays.HasNonNull( multi.devices, ( SensorDevice d ) =>
				{
					return IsMouseDevice( d );
				} );
			}
			
			return false;
		}
	
		public override bool Selects( SensorDevice sensorDevice )
		{
			// Members are tested through Arrays.HasNonNull with a recursive Selects call, so
			// nested MultiSensorDevice instances are unwrapped at any depth.
			if( sensorDevice is MultiSensorDevice multi )
			{
				return Arrays.HasNonNull( multi.devices, ( SensorDevice d ) =>
				{
					return Selects( d );
				} );
			}
	
			if( deviceType == DefaultDeviceType.GamePad ) return sensorDevice is GamePadDevice;
	
			if( DefaultDeviceType.Keyboard == deviceType ) return sensorDevice is KeyboardDevice;
	
			if( DefaultDeviceType.Mouse == deviceType ) return sensorDevice is MouseDevice;
	
			if( DefaultDeviceType.Keyboard_and_Mouse == deviceType )
			{
				return sensorDevice is MouseDevice || sensorDevice is KeyboardDevice;
			}
	
			// Reached only for integer values outside the four named members, which select
			// nothing.
			return false;
		}
	
	
	#region enum DefaultDeviceType
		public enum DefaultDeviceType
		{
			GamePad,
			Keyboard_and_Mouse,
			Keyboard,
			Mouse
		}
	#endregion
	}
}
