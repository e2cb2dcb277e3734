using Godot;

namespace Welnevio;

/// <summary>
/// Starts a new line in a flow layout. It takes no width and is one em high, so two breaks in a
/// row leave an empty line.
/// </summary>
[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/UIRegion.svg")]
public partial class UIBreak:Control
{
    public void Update()
    {
        Size = new Vector2( 0, UINumber.em( this ) );
    }
}
