/*
 * Tells a module which shader section is being generated; each flag tests the current phase.
 */
namespace Welnevio
{
  public class ShaderGenerationContext
  {
    public ShaderPhase phase;

    public bool isIncludesPhase => ShaderPhase.Includes == phase;
    public bool isVariablesPhase => ShaderPhase.Variables == phase;
    public bool isVertexPhase => ShaderPhase.Vertex == phase;
    public bool isFragmentPhase => ShaderPhase.Fragment == phase;
  }
}
