namespace Welnevio;

/// <summary>
/// A control that knows the UI it belongs to, either set by the UI or found in its parents.
/// </summary>
public interface UIHolderControl
{
    UI GetUI( bool computeDepth = true );
}
