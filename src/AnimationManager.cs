using System.Collections.Generic;
using Godot;

namespace Welnevio;

/// <summary>
/// Records which animator animates which member of which object. A newer animation of the same
/// member takes it over: the older animator gets OnAnimatorCancel, its IsAnimating turns false and
/// it stops writing. Animators get OnAnimatorStart when they start and OnAnimatorEnd when they end
/// while still owning a member.
/// </summary>
public static class AnimationManager
{
	static Dictionary<(GodotObject target, object member), Animator> _animators = new Dictionary<(GodotObject target, object member), Animator>();

	/// <summary>
	/// Gives the member to the animator and returns the animator that loses it, if any.
	/// </summary>
	static Animator Take( Animator animator, GodotObject target, object member )
	{
		if ( target == null )
		{
			return null;
		}

		var key = ( target, member );

		_animators.TryGetValue( key, out var previous );
		_animators[ key ] = animator;

		return previous != null && previous != animator ? previous : null;
	}

	/// <summary>
	/// Frees the member if the animator owns it; true when it did.
	/// </summary>
	static bool Release( Animator animator, GodotObject target, object member )
	{
		if ( ! IsAnimating( animator, target, member ) )
		{
			return false;
		}

		_animators.Remove( ( target, member ) );
		return true;
	}

	public static void StartAnimation( Animator animator, GodotObject target, object member )
	{
		var previous = Take( animator, target, member );

		previous?.OnAnimatorCancel();
		animator.OnAnimatorStart();
	}

	public static void StartAnimation( Animator animator, GodotObject[] targets, object member )
	{
		var cancelled = new HashSet<Animator>();

		foreach ( var target in targets )
		{
			var previous = Take( animator, target, member );

			if ( previous != null )
			{
				cancelled.Add( previous );
			}
		}

		foreach ( var previous in cancelled )
		{
			previous.OnAnimatorCancel();
		}

		animator.OnAnimatorStart();
	}

	public static bool IsAnimating( Animator animator, GodotObject target, object member )
	{
		if ( target == null )
		{
			return false;
		}

		return _animators.TryGetValue( ( target, member ), out var current ) && current == animator;
	}

	/// <summary>
	/// True when the animator animates every one of the members.
	/// </summary>
	public static bool IsAnimating( Animator animator, GodotObject target, string[] members )
	{
		foreach ( var member in members )
		{
			if ( ! IsAnimating( animator, target, member ) )
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// True when the animator animates the member on every one of the targets; null entries are
	/// left out, as StartAnimation leaves them out.
	/// </summary>
	public static bool IsAnimating( Animator animator, GodotObject[] targets, object member )
	{
		foreach ( var target in targets )
		{
			if ( target != null && ! IsAnimating( animator, target, member ) )
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Frees the member, but only when this animator still owns it; an animation that was taken
	/// over leaves the newer one running and sends no OnAnimatorEnd.
	/// </summary>
	public static void EndAnimation( Animator animator, GodotObject target, object member )
	{
		if ( Release( animator, target, member ) )
		{
			animator.OnAnimatorEnd();
		}
	}

	public static void EndAnimation( Animator animator, GodotObject[] targets, object member )
	{
		var released = false;

		foreach ( var target in targets )
		{
			released = Release( animator, target, member ) || released;
		}

		if ( released )
		{
			animator.OnAnimatorEnd();
		}
	}
}
