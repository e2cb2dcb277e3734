namespace Welnevio;

/// <summary>
/// How the icons of a combined input texture may be ordered in the list they are matched against.
/// </summary>
public enum CombineIconOrderMode
{
    Any_Order,
    Forward_Only,
    Forward_And_Reverse
}
