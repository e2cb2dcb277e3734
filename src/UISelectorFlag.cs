/*
 * Provides the five built-in UI selector flags as resources loaded from one fixed folder, each
 * through a static cached wrapper made by CreateCached.
 */
using System.Collections.Generic;
using Godot;

namespace Welnevio;

[GlobalClass][Tool]
public partial class UISelectorFlag:SelectorFlag
{
    public static readonly string selectorsPath = "res://addons/welnevio_action_library/Runtime/UI/UI-Selectors/";

    /// <summary>
    /// The path is built from the name: "Hover" gives selectorsPath + "UI Hover Selector
    /// Flag.tres".
    /// </summary>
    public static CachedResource<UISelectorFlag> CreateCached( string selector ) => new CachedResource<UISelectorFlag>( selectorsPath + "UI " + selector + " Selector Flag.tres" );

    static readonly CachedResource<UISelectorFlag> HoverCached = CreateCached("Hover");
    static readonly CachedResource<UISelectorFlag> DraggingCached = CreateCached("Dragging");
    static readonly CachedResource<UISelectorFlag> ScrollingCached = CreateCached("Scrolling");
    static readonly CachedResource<UISelectorFlag> FocusCached = CreateCached("Focus");
    static readonly CachedResource<UISelectorFlag> ActiveCached = CreateCached("Active");

    /// <summary>
    /// Each access calls Get on the matching cached wrapper instead of reading a stored flag.
    /// </summary>
    public static UISelectorFlag Hover => HoverCached.Get();
    public static UISelectorFlag Dragging => DraggingCached.Get();
    public static UISelectorFlag Scrolling => ScrollingCached.Get();
    public static UISelectorFlag Focus => FocusCached.Get();
    public static UISelectorFlag Active => ActiveCached.Get();

    /// <summary>
    /// One shared empty list instance, used wherever no flags apply.
    /// </summary>
    public static readonly List<UISelectorFlag> NoFlags = new List<UISelectorFlag>();
}
