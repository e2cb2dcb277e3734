namespace Welnevio;

/// <summary>
/// Nodes that rebuild state the C# side holds after the editor reloaded the assembly.
/// </summary>
public interface IAssemblyReload
{
    void OnAssemblyReloaded();
}
