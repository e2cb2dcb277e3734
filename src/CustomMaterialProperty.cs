/*
 * Binds one shader property name to a CustomMaterial, so a value of type T is read and written
 * through the name's _Get and _Set, with an optional local copy of the last value set.
 */
namespace Welnevio
{
  using System.Collections.Generic;
  using Godot;

  public class CustomMaterialProperty<[MustBeVariant]T>
  {
    protected CustomMaterial _material = null;
    private ShaderPropertyName _name = null;

    private T _cachedValue;

    public CustomMaterialProperty( CustomMaterial m, ShaderPropertyName n )
    {
      _material = m;
      _name = n;
    }

    public S GetPropertyName<S>() where S:ShaderPropertyName
    {
      return _name as S;
    }

    public string propertyName => _name.propertyName;
    
    public T Get()
    {
      return _name._Get<T>( _material );
    }

    public void Set( T value )
    {
      _name._Set<T>( _material, value );
    }

    /// <summary>
    /// Only this method updates the local copy, and only after Set returns; calling plain Set
    /// leaves GetCached stale.
    /// </summary>
    public void SetCached(T value)
    {
      Set( value );
      _cachedValue = value;
    }

    public T GetCached()

    {
      return _cachedValue;
    }

    public void AssignFor( CustomMaterial material, T value )
    {
      _name._Set<T>( material, value );
    }

    public void AssignFor( List<CustomMaterial> materials, T value)
    {
      materials.ForEach( (m) => AssignFor( m, value ) );
    }
  }
}
