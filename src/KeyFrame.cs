/*
 * A time and its data, ordered and searched by KeyFrameAnimation.
 */
namespace Welnevio;

public class KeyFrame<T>
{
	public float time;
	public T data;
}
