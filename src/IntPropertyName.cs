/*
 * Names an int shader parameter, reports the Int global parameter type, and reads or writes the
 * value through the base class _Set and _Get, passing 0 to _Get.
 */
using Godot;

namespace Welnevio
{
    [GlobalClass, Tool]
    public partial class IntPropertyName:ShaderPropertyName
    {

        public override RenderingServer.GlobalShaderParameterType GetParameterType()
        {
            return RenderingServer.GlobalShaderParameterType.Int;
        }

        public void Set(Material material, int value)
        {
            _Set( material, value );
        }

        public int Get( Material material )
        {
            return _Get<int>( material, 0 );
        }

        public static IntPropertyName Create( string name )
        {
            return new IntPropertyName{ propertyName = name };
        }
    }
}
