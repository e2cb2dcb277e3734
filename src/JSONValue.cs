/*
 * Holds one JSON primitive: its constructor picks dataType and sets only the matching field, so
 * the others keep their defaults.
 */
using System.Text;

namespace Welnevio
{
	/// <summary>
	/// A string, number, boolean or null. A null string is the JSON null.
	/// </summary>
	public class JSONValue:JSONData
	{
		JSONDataType _dataType;
		double _number;
		string _string;
		bool _boolean;

		public override JSONDataType dataType => _dataType;

		public override double numberValue { get { return _number; } }
		public override string stringValue { get { return _string; } }
		public override bool booleanValue { get { return _boolean; } }

		public JSONValue( double value )
		{
			_dataType = JSONDataType.NUMBER;
			_number = value;
		}

		public JSONValue( string value )
		{
			// A null string makes this the JSON null rather than an empty string.
			_dataType = value == null ? JSONDataType.NULL : JSONDataType.STRING;
			_string = value;
		}

		public JSONValue( bool value )
		{
			_dataType = JSONDataType.BOOLEAN;
			_boolean = value;
		}

		public override string Stringify( StringifyOptions options )
		{
			switch( _dataType )
			{
				// Numbers are formatted by RegexUtility.NumberToString, not by string
				// interpolation.
				case JSONDataType.NUMBER: return RegexUtility.NumberToString( _number );
				case JSONDataType.BOOLEAN: return _boolean ? "true" : "false";
				case JSONDataType.STRING:
				{
					var sb = new StringBuilder();
					JSONStringConverter.Write( sb, _string );
					return sb.ToString();
				}
			}

			// Only NULL reaches here, since the constructors set no other type.
			return "null";
		}
	}
}
