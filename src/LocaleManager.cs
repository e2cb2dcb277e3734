/*
 * Holds the chosen language and pushes it to the iLocalizable nodes reached from this node's root,
 * both on ready and on every change. It also exposes the language statically as currentLanguage.
 */
using Godot;
using Godot.Collections;
using static Godot.TextServer;

namespace Welnevio;

[GlobalClass]
[Icon( "res://addons/welnevio_action_library/Icons/LocaleManager.svg")]
[Tool]
public partial class LocaleManager:Node
{
    LocaleCode _languageLocale = LocaleCode.en;

    [Export]
    public LocaleCode languageLocale
    {
        get
        {
            return _languageLocale;
        }
        set
        {
            _languageLocale = value;
            // Mirrors the value into the static field, so in the editor currentLanguage returns
            // the last language set on any manager instance.
            _editorLanguageLocale = value;
            UpdateLocalization();
        }
    }

    public override void _Ready()
    {
        UpdateLocalization();
    }    

    public void UpdateLocalization()
    {
        Nodes.ForEachInRoot<iLocalizable>( this, i => i.UpdateLocalization() );
    }

    private static LocaleCode _editorLanguageLocale = LocaleCode.en;

    public static LocaleCode currentLanguage
    {
        get
        {
            if ( Engine.IsEditorHint() )
                return _editorLanguageLocale;

            LocaleManager lm = Unique<LocaleManager>.Get();

            // Falls back to en when no unique manager is found at runtime.
            LocaleCode locale = LocaleCode.en;

            if ( lm != null )
            {
                locale = lm.languageLocale;
            }

            return locale;
        }
    }
}
