/*
 * Base for geometry modifiers; by default two instances match when their runtime types are equal.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio;

[Tool, GlobalClass]
public abstract partial class GeometryModifier:ShaderGenerationModule
{  

    public abstract List<ShaderCode> GetGeometryCode( ShaderGenerationContext context, int offsetIndex );

    public virtual bool IsSameType( GeometryModifier modifier )
    {
      return modifier.GetType() == this.GetType();
    }

    public string GetSuffix( int offsetIndex )
    {
      // Index 0 gives no suffix, 1 gives "_2", 2 gives "_3".
      return offsetIndex > 0 ? "_" + ( offsetIndex + 1 ) : "";
    }
}
