/*
 * Tests whether a run of icons in a list forms this combination, then supplies the texture, width
 * and label settings used to draw it. The order mode decides whether the matched icons must appear
 * in stored order, in stored or reversed order, or in any order.
 */
using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio;

[Tool]
[GlobalClass]
[Icon("res://addons/welnevio_action_library/Icons/Sensor.svg")]
public partial class CombinedInputIconsTexture : Resource
{
    [Export] public InputIcon[] icons = [];
    [Export] public Texture2D texture;
    [Export] public float widthScale = 1.0f;
    [Export] public CombineIconOrderMode orderMode = CombineIconOrderMode.Any_Order;
    
    [Export] public LocalizedString label;
    [Export] public bool isUpperCase = true;
    [Export] public float fontSizeScale = 1;


    public bool IsIcon(int offset, List<InputIcon> iconList)
    {
        List<InputIcon> compareIcons = new List<InputIcon>();
        // The loop stops at the end of the list, so a list that is too short leaves too few
        // collected icons and fails the count check below.
        for( int i = 0; i < icons.Length && (i+offset) < iconList.Count; i++ )
        {
            var icon = iconList[ offset + i ];
            if( icon == null )
            {
                return false;
            }
            if( !Arrays.ContainsEqual( icons, icon ) )
            {
                return false;
            }

            // A repeated icon is rejected, so [A, A] never matches the combination [A, B].
            if( Lists.ContainsEqual( compareIcons, icon ) )
            {
                return false;
            }

            compareIcons.Add(icon);
        }

        // For example, icons [A, B] checked against list [X, A] at offset 1 collect only A, so 1 ≠
        // 2 and the result is false.
        if( compareIcons.Count != icons.Length )
        {
            return false;
        }

        if( orderMode == CombineIconOrderMode.Forward_Only )
        {
            return Lists.AreEntriesEqual( compareIcons, Lists.From( icons ) );
        }

        if( CombineIconOrderMode.Forward_And_Reverse == orderMode)
        {
            var forwards = Lists.From( icons );
            var backwards = Lists.From( icons);
            backwards.Reverse();

            return Lists.AreEntriesEqual( compareIcons, forwards ) || Lists.AreEntriesEqual( compareIcons, backwards);
        }

        // Any other mode accepts any permutation, because every collected icon is distinct,
        // belongs to the combination and matches it in count.
        return true;
    }

}
