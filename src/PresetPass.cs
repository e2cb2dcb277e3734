namespace Welnevio;

/// <summary>
/// The passes AppPreset runs, in this order: Structure lets modules request what later passes
/// need, Process builds the nodes.
/// </summary>
public enum PresetPass
{
    Prefly,
    Prepare,
    Structure,
    Process,
    Post
}
