namespace Welnevio
{
	/// <summary>
	/// Base of every JSON value. Reading a value of another type gives the default (0, null or
	/// false); AsObject and AsArray give null for other types.
	/// </summary>
	public abstract class JSONData
	{
		public abstract JSONDataType dataType { get; }

		public abstract string Stringify( StringifyOptions options );

		public bool isObject { get { return dataType == JSONDataType.OBJECT; } }
		public bool isNumber { get { return dataType == JSONDataType.NUMBER; } }

		public virtual double numberValue { get { return 0; } }
		public virtual string stringValue { get { return null; } }
		public virtual bool booleanValue { get { return false; } }

		public float floatValue { get { return (float) numberValue; } }
		public int intValue { get { return (int) numberValue; } }

		public JSONObject AsObject()
		{
			return this as JSONObject;
		}

		public JSONArray AsArray()
		{
			return this as JSONArray;
		}
	}
}
