/*
 * Label3D whose Text is filled from an exported LocalizedString and refreshed whenever that string
 * is assigned or the refresh toggle is set.
 */
using Godot;
using Godot.Collections;
using T=Godot.Label3D;

namespace Welnevio;

[GlobalClass]
[Tool]
public partial class LocaleLabel3D:Label3D, iLocalizable
{   
    LocalizedString _locale;

    [Export]
    public LocalizedString locale
    {
        get
        {
            return _locale;
        }
        set
        {
            _locale = value;

            UpdateLocalization();
        }
    }

    [Export]
    public bool refreshText
    { 
        // Always reads false, so the inspector toggle acts as a one-shot button; setting it to
        // true reapplies the text.
        get
        {
            return false;
        }
        set
        {
            if ( value )
                 UpdateLocalization();
        }
    }


    public void UpdateLocalization()
    {
        if ( locale == null )
            return;

        Text = locale.currentValue;
    }
}
