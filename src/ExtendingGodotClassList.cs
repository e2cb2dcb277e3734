/*
 * Merges the Control, Node2D and Node3D name lists through Lists.CombineAll, passed in that order.
 */
using System.Collections.Generic;

namespace Welnevio
{
    public class ExtendingGodotClassList
    {
        public static List<string> list = Lists.CombineAll
        (
            ExtendingControlGodotClassList.list,
            ExtendingNode2DGodotClassList.list,
            ExtendingNode3DGodotClassList.list
        );
    }
}
