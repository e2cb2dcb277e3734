using Godot;

namespace Welnevio;

/// <summary>
/// A gap in a flow layout as wide as a text space, 0.29 em. It has no height, so it never changes
/// the height of its line.
/// </summary>
[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/UIRegion.svg")]
public partial class UISpace:Control
{
    public void Update()
    {
        Size = new Vector2( UINumber.em( this ) * 0.29f, 0 );
    }
}
