/*
 * Names a float shader parameter that can also address a single component of a vector or color
 * parameter through a suffix such as .x or .g. For a component name, Set and Get look up the
 * parent uniform via Shaders.GetUniformMemberByName, take its current value and write or read one
 * element. Plain names go straight to the base class _Set and _Get. isComponent picks the route
 * and componentIndex picks the element, both parsed from the last two characters of propertyName.
 */
using Godot;
using System;
using System.Linq;

namespace Welnevio
{
    [GlobalClass]
    [Tool]
    public partial class FloatPropertyName:ShaderPropertyName
    {

        public override RenderingServer.GlobalShaderParameterType GetParameterType()
        {
            return RenderingServer.GlobalShaderParameterType.Float;
        }

        /// <summary>
        /// Needs at least three characters, a dot second to last and a final letter from xyzw or
        /// rgba in either case. "albedo.G" qualifies, while ".x" is too short and "albedo.q" has no
        /// matching letter.
        /// </summary>
        public bool isComponent
        {
            get
            {
                if (propertyName == null || propertyName.Length < 3)
                {
                    return false;
                }

                if (propertyName[ propertyName.Length - 2] != '.')
                {
                    return false;
                }

                var last = propertyName[propertyName.Length - 1].ToString() ?? "";

                return ! ( "xyzwrgba".IndexOf( last.ToLower() ) == -1 );
            }
        }

        string GetComponentParentName()
        {
            if (!isComponent)
            {
                return propertyName;
            }

            return propertyName.Substring(0, propertyName.Length - 2);
        }

        /// <summary>
        /// x or r maps to 0, up to w or a at 3. The letter occurs in only one of the two strings,
        /// so the other lookup gives -1 and Max keeps the real index; non-component names give -1.
        /// </summary>
        int componentIndex
        {
            get
            {
                if (!isComponent)
                {
                    return -1;
                }

                var last = (propertyName[propertyName.Length - 1].ToString() ?? "").ToLower();

                return Mathf.Max( "xyzw".IndexOf( last ), "rgba".IndexOf(last) );
            }
        }

        /// <summary>
        /// Read-modify-write: the whole parent value is fetched, one element is replaced, and the
        /// full value is stored back. A missing parent uniform, or a value that is not a Vector2,
        /// Vector3, Vector4 or Color, leaves the material untouched without error.
        /// </summary>
        public void Set(Material material, float value)
        {
            if (isComponent)
            {
                var uniform = Shaders.GetUniformMemberByName( material, GetComponentParentName() );

                if (uniform == null)
                {
                    return;
                }

                var v = uniform.Get<Variant>(material);

                if ( v.VariantType == Variant.Type.Vector2)
                {
                    var t = v.AsVector2();

                    t[componentIndex] = value;

                    uniform.Set(material, t );

                    return;
                }

                if ( v.VariantType == Variant.Type.Vector3)
                {
                    var t = v.AsVector3();

                    t[componentIndex] = value;

                    uniform.Set(material, t );

                    return;
                }

                if ( v.VariantType == Variant.Type.Vector4)
                {
                    var t = v.AsVector4();

                    t[componentIndex] = value;

                    uniform.Set(material, t );

                    return;
                }

                if ( v.VariantType == Variant.Type.Color)
                {
                    var t = v.AsColor();

                    t[componentIndex] = value;

                    uniform.Set(material, t);

                    return;
                }

                return;
            }

            _Set( material, value );
        }

        /// <summary>
        /// Returns 0 when a component's parent uniform cannot be found; a plain name is read
        /// through _Get with 0 passed as its second argument.
        /// </summary>
        public float Get( Material material )
        {
            if (isComponent)
            {
                var uniform = Shaders.GetUniformMemberByName( material, GetComponentParentName() );

                if (uniform == null)
                {
                    return 0;
                }

                var v = uniform.Get<Variant>(material);

                if ( v.VariantType == Variant.Type.Vector2)
                {
                    var t = v.AsVector3();

                    return t[componentIndex];
                }

                if ( v.VariantType == Variant.Type.Vector3)
                {
                    return v.AsVector3()[componentIndex];
                }

                if ( v.VariantType == Variant.Type.Vector4)
                {
                    return v.AsVector4()[componentIndex];
                }

                if ( v.VariantType == Variant.Type.Color)
                {
                    return v.AsColor()[componentIndex];
                }
            }
            
            
            return _Get<float>( material, 0 );
        }

        public static FloatPropertyName Create( string name )
        {
            return new FloatPropertyName{ propertyName = name };
        }
        
    }
}
