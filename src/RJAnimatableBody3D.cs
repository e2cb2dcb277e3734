/*
 * Exposes the physics body's Godot signals as exported Action fields that can be set in the
 * inspector. When the node becomes ready, _Ready attaches one handler per signal. Each handler
 * passes the matching field to Action.Trigger and drops any signal arguments, so receivers learn
 * only which signal fired. Because of the Tool attribute, these subscriptions are also made when
 * the scene is open in the editor.
 */
namespace Welnevio;

[Godot.ToolAttribute]
[Godot.GlobalClassAttribute]
public partial class RJAnimatableBody3D : Godot.AnimatableBody3D
{
/// <summary>
/// Each exported field pairs with the base signal named in the comment on its line. A handler reads
/// its field when the signal fires, not when _Ready runs, so reassigning a field later takes effect
/// on the next emission.
/// </summary>
[Godot.ExportAttribute(Godot.PropertyHint.None, "")]
public  Action OnInputEvent;  // member:InputEvent
[Godot.ExportAttribute(Godot.PropertyHint.None, "")]
public  Action OnMouseEntered;  // member:MouseEntered
[Godot.ExportAttribute(Godot.PropertyHint.None, "")]
public  Action OnMouseExited;  // member:MouseExited
[Godot.ExportAttribute(Godot.PropertyHint.None, "")]
public  Action OnVisibilityChanged;  // member:VisibilityChanged
[Godot.ExportAttribute(Godot.PropertyHint.None, "")]
public  Action OnReady;  // member:Ready
[Godot.ExportAttribute(Godot.PropertyHint.None, "")]
public  Action OnRenamed;  // member:Renamed
[Godot.ExportAttribute(Godot.PropertyHint.None, "")]
public  Action OnTreeEntered;  // member:TreeEntered
[Godot.ExportAttribute(Godot.PropertyHint.None, "")]
public  Action OnTreeExiting;  // member:TreeExiting
[Godot.ExportAttribute(Godot.PropertyHint.None, "")]
public  Action OnTreeExited;  // member:TreeExited
[Godot.ExportAttribute(Godot.PropertyHint.None, "")]
public  Action OnChildEnteredTree;  // member:ChildEnteredTree
[Godot.ExportAttribute(Godot.PropertyHint.None, "")]
public  Action OnChildExitingTree;  // member:ChildExitingTree
[Godot.ExportAttribute(Godot.PropertyHint.None, "")]
public  Action OnChildOrderChanged;  // member:ChildOrderChanged
[Godot.ExportAttribute(Godot.PropertyHint.None, "")]
public  Action OnReplacingBy;  // member:ReplacingBy
[Godot.ExportAttribute(Godot.PropertyHint.None, "")]
public  Action OnEditorDescriptionChanged;  // member:EditorDescriptionChanged
[Godot.ExportAttribute(Godot.PropertyHint.None, "")]
public  Action OnScriptChanged;  // member:ScriptChanged
[Godot.ExportAttribute(Godot.PropertyHint.None, "")]
public  Action OnPropertyListChanged;  // member:PropertyListChanged

    /// <summary>
    /// Subscriptions are made here rather than in a constructor, so they exist only once the node
    /// has entered the scene tree.
    /// </summary>
    public override void _Ready()
    {

        // The five InputEvent arguments (camera, event, position, normal, shape index) are
        // ignored; only the fact that input arrived is forwarded.
        base.InputEvent += (p0, p1, p2, p3, p4) =>
        {
            Action.Trigger(OnInputEvent);
        };
        base.MouseEntered += () =>
        {
            Action.Trigger(OnMouseEntered);
        };
        base.MouseExited += () =>
        {
            Action.Trigger(OnMouseExited);
        };
        base.VisibilityChanged += () =>
        {
            Action.Trigger(OnVisibilityChanged);
        };
        // Godot emits Ready right after _Ready returns, so this handler still sees the first
        // ready.
        base.Ready += () =>
        {
            Action.Trigger(this.OnReady);
        };
        base.Renamed += () =>
        {
            Action.Trigger(OnRenamed);
        };
        // TreeEntered is emitted before _Ready, so this handler runs only when the node enters a
        // tree again after being removed.
        base.TreeEntered += () =>
        {
            Action.Trigger(OnTreeEntered);
        };
        base.TreeExiting += () =>
        {
            Action.Trigger(OnTreeExiting);
        };
        base.TreeExited += () =>
        {
            Action.Trigger(OnTreeExited);
        };
        // The child node argument is dropped here, as are the replacing node and the description
        // text in the handlers below.
        base.ChildEnteredTree += (p0) =>
        {
            Action.Trigger(OnChildEnteredTree);
        };
        base.ChildExitingTree += (p0) =>
        {
            Action.Trigger(OnChildExitingTree);
        };
        base.ChildOrderChanged += () =>
        {
            Action.Trigger(OnChildOrderChanged);
        };
        base.ReplacingBy += (p0) =>
        {
            Action.Trigger(OnReplacingBy);
        };
        base.EditorDescriptionChanged += (p0) =>
        {
            Action.Trigger(OnEditorDescriptionChanged);
        };
        base.ScriptChanged += () =>
        {
            Action.Trigger(OnScriptChanged);
        };
        base.PropertyListChanged += () =>
        {
            Action.Trigger(OnPropertyListChanged);
        };

    }
}
