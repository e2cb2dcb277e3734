using Godot;

namespace Welnevio;

/// <summary>
/// Settings of a UI root: its base font size and font, the time line for animated and
/// transitioning styles, the input prompt icons, and the shader uniform that receives each
/// image's size.
/// </summary>
[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/UI.svg")]
public partial class UISettings:Resource
{
    [Export] public UINumber fontSize = UINumber.Create( 16, "px" );
    [Export] public Font defaultFont;
    [Export] public TimeLine defaultTimeline;
    [Export] public InputIconsLibrary inputIconsLibrary;
    [Export] public Vector2PropertyName sizePropertyName = Vector2PropertyName.Create( "size" );
}
