/*
 * A stencil layer, with the index used when no manager lists it.
 */
using Godot;
using Godot.Collections;

using Welnevio;
namespace Welnevio;

[Tool]
[GlobalClass]
public partial class StencilLayer:Resource
{
    [Export]
    public int fallBackIndex;
}
