using Godot;

namespace Welnevio;

/// <summary>
/// A gap in a flow layout as wide as a text space, 0.29 em, and one em high.
/// </summary>
[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/UIRegion.svg")]
public partial class UISpace:Control
{
    public void Update()
    {
        var em = UINumber.em( this );

        Size = new Vector2( em * 0.29f, em );
    }
}
