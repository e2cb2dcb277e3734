namespace Welnevio
{
  /// <summary>
  /// Something that animates members of objects through the AnimationManager, which tells it
  /// when its animation starts, ends, or is cancelled (e.g. taken over by another animator).
  /// </summary>
  public interface Animator
  {
    void OnAnimatorStart();
    void OnAnimatorEnd();
    void OnAnimatorCancel();
  }
}
