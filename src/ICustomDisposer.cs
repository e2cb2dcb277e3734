namespace Welnevio;

/// <summary>
/// Something a UI disposes together with itself, such as the drag hooks of its controls.
/// </summary>
public interface ICustomDisposer
{
    void Dispose();
}
