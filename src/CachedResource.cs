using Godot;
using System;

namespace Welnevio
{
	/// <summary>
	/// A resource at a fixed path, loaded on the first Get and reused after that. An optional
	/// converter turns the loaded resource into T.
	/// </summary>
	public class CachedResource<T> where T : class
	{
		string _path;
		Func<Resource, T> _converter;
		T _value;

		public CachedResource( string path )
		{
			_path = path;
		}

		public CachedResource( string path, Func<Resource, T> converter )
		{
			_path = path;
			_converter = converter;
		}

		public T Get()
		{
			if ( _value == null )
			{
				var resource = ResourceLoader.Load( _path );
				_value = _converter != null ? _converter( resource ) : resource as T;
			}

			return _value;
		}
	}
}
