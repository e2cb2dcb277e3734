/*
 * Gives a shader property a value of type TextureChannel, sending get and set calls to the base
 * class helpers and reporting the parameter type as an integer.
 */
using Godot;

namespace Welnevio
{
    [GlobalClass, Tool]
    public partial class TextureChannelPropertyName : ShaderPropertyName
    {
        public void Set(Godot.Material material, global::Godot.BaseMaterial3D.TextureChannel value)
            => this._Set(material, value);

        public global::Godot.BaseMaterial3D.TextureChannel Get(Godot.Material material)
            => this._Get<global::Godot.BaseMaterial3D.TextureChannel>(material);

        /// <summary>
        /// The TextureChannel enum is reported as Int.
        /// </summary>
        public override RenderingServer.GlobalShaderParameterType GetParameterType() 
            => RenderingServer.GlobalShaderParameterType.Int;
    }
}
