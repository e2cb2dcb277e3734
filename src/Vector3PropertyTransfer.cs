/*
 * Copies a Vector3 shader property from material a to a possibly differently named property on
 * material b.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class Vector3PropertyTransfer : Resource
{
    [Export] public Vector3PropertyName from;
    [Export] public Vector3PropertyName to;
    /// <summary>
    /// Both from and to must be assigned, or this throws a NullReferenceException.
    /// </summary>
    public void Transfer( Material a, Material b )
    {
        Vector3 v = from.Get( a );
        to.Set( b, v );
    }
}
