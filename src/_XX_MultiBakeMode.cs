/*
 * Base resource for multi-bake modes; subclasses override view count, baker setup and material
 * steps, all of which use multiBaker.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio;

[Tool]
[GlobalClass]
public partial class _XX_MultiBakeMode:Resource
{
    public MultiBaker multiBaker;
    /// <summary>
    /// The default of -1 means no view count is defined; subclasses override it.
    /// </summary>
    public virtual int GetNumViews(){ return -1; }
    public virtual void CreateBakers(){}
    public virtual void AssignMaterial( List<_XX_BakingPass> passes ){}
    public virtual void CreateMaterial( List<_XX_BakingPass> passes ){}
}
