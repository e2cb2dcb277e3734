namespace Welnevio;

/// <summary>
/// A style container that is a node of a UI: it is laid out by the UI and tracks whether it needs
/// another update.
/// </summary>
public interface UIStylePropertyContainerNode:UIStylePropertyContainer
{
    int GetUIAncestorDepth();
    void SetUIAncestorDepth( int depth );

    bool IsDirty();
    void ResetDirtyFlags();
    void SetAnimatedFlag();
    void SetLayoutDirtyFlag();
}
