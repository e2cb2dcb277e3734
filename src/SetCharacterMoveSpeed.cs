/*
 * When triggered, writes the exported speed into the linked movement component's moveSpeed, and
 * does nothing if no component is assigned.
 */
using Godot;

namespace Welnevio;

[GlobalClass,Tool]
public partial class SetCharacterMoveSpeed :Action
{
    [Export]
    public CharacterMovement characterMovement;

    [Export]
    public float characterMoveSpeed;

    protected override void _OnTrigger()
    { 
        if ( characterMovement == null )
        {
            return;
        }

        characterMovement.moveSpeed = characterMoveSpeed;
    }
}
