/*
 * Reads a bool from one material through from and writes it into another through to.
 */
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class BoolPropertyTransfer:Resource
{
    [Export] public BoolPropertyName from;
    [Export] public BoolPropertyName to;

    public void Transfer( Material a, Material b )
    {
        var v = (bool)from.Get( a );
        to.Set( b, v );
    }
    
}
