/*
 * Copies a Vector4 shader property from material a to a possibly differently named property on
 * material b.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class Vector4PropertyTransfer : Resource
{
    [Export] public Vector4PropertyName from;
    [Export] public Vector4PropertyName to;
    /// <summary>
    /// Both from and to must be assigned, or this throws a NullReferenceException.
    /// </summary>
    public void Transfer( Material a, Material b )
    {
        Vector4 v = from.Get( a );
        to.Set( b, v );
    }
}
