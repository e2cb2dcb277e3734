using Godot;

namespace Welnevio;

public static class UIStyling
{
    /// <summary>
    /// Images and texts keep their margins outside their Size, so layout adds them around the
    /// element. A region's margins are already part of its Size.
    /// </summary>
    public static bool HasInnerMargins( Control control )
    {
        return control is UIImage || control is UIText;
    }

    /// <summary>
    /// Style containers can be shifted in a layout by their Left, Right, Top and Bottom values.
    /// </summary>
    public static bool CanPosition( Control control )
    {
        return control is UIStylePropertyContainer;
    }
}
