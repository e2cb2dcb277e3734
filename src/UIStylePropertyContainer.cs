using System.Collections.Generic;
using Godot;

namespace Welnevio;

/// <summary>
/// Anything that holds UI style values: a UIStyle resource or a styled UI node. UIStyle's static
/// lookups walk these through style parents and the scene tree.
/// </summary>
public interface UIStylePropertyContainer
{
    UINumber GetUIStyleNumberProperty( UIStyleNumberProperty property, string shaderPropertyName, UIStylePropertyContainer source );
    UIColor GetUIStyleColorProperty( UIStyleColorProperty property, string shaderPropertyName, UIStylePropertyContainer source );
    void SetUIStyleNumberProperty( UIStyleNumberProperty property, UINumber number );

    UIStyle GetUIStyleParent();

    UIPosition GetUIPosition();
    UILineWrap GetUILineWrap();
    UILayout GetUILayout();
    Font GetFont();
    UICursor GetHoverCursor( UIStylePropertyContainer container );

    TransitionSettingsAll GetTransitionSettingsAll();
    UINumberTransition[] GetNumberTransitions();
    UIColorTransition[] GetColorTransitions();
    List<ActiveStyleTransition<UINumber, UIStyleNumberPropertyAndName>> GetActiveUINumberTransitions();
    List<ActiveStyleTransition<UIColor, UIStyleColorPropertyAndName>> GetActiveUIColorTransitions();

    ShaderUIColor[] GetShaderUIColors();
    ShaderUINumber[] GetShaderUINumbers();

    List<UISelectorFlag> GetUISelectorFlags();
    List<UISelectorFlag> GetParentUISelectorFlags();
    void AddUISelectorFlag( UISelectorFlag flag, string reference = "" );
    void RemoveUISelectorFlag( UISelectorFlag flag, string reference = "" );

    /// <summary>
    /// The nearest ancestor of the control that is a style container, or null.
    /// </summary>
    static UIStylePropertyContainer FindInParents( Control control )
    {
        return Nodes.FindParentThatIs<UIStylePropertyContainer>( control );
    }
}
