/*
 * A Godot node, also run in the editor, that keeps global shader parameters in line with the
 * properties held in its RenderingManagerData. On ready it can register any missing ones as global
 * uniforms. Each frame it keeps one AssignedShaderProperty per property, in the data's flat order,
 * and updates it. Editor buttons resubmit shader code and log a material's shader, and a static
 * helper maps stencil layers to reference values.
 */
using System;
using System.Collections.Generic;
using Godot;
using Godot.Collections;

using Welnevio;


namespace Welnevio;


[Tool]
[Icon("res://addons/welnevio_action_library/Icons/RenderingManager.svg")]
[GlobalClass]
public partial class RenderingManager:Node
{
    [ExportToolButton("Ensure Global Shader Properties")]
    public Callable ensureGlobalShaderPropertiesButton => Callable.From( ()=>
    {
        EnsureGlobalShaderProperties();
    } );

    [ExportToolButton("Update Shaders")]
    public Callable updateShadersButton => Callable.From( ()=>
    {
        // Each press appends a newline and space to every listed shader's code and sets it back,
        // so the rendering server receives changed code text and the code grows a little each
        // time.
        Arrays.ForEach
        (
            shaders,
            s =>
            {
                var code = RenderingServer.Singleton.ShaderGetCode( s.GetRid() );
                code += "\n ";
                RenderingServer.Singleton.ShaderSetCode( s.GetRid(), code );
            }
        );
    } );

    [Export]
    public Shader[] shaders;

    [ExportToolButton("Get Material Code")]
    public Callable getMaterialCodeButton => Callable.From( ()=>
    {
        var rid = material._GetShaderRid();
        var code = RenderingServer.Singleton.ShaderGetCode( rid );

        this.LogInfo("Shader:", code );
    } );

    [Export]
    public Material material;

    void EnsureGlobalShaderProperties()
    {
        // Names already registered as global parameters are gathered first, so properties that
        // exist are skipped rather than added again.
        var shaderGps = RenderingServer.GlobalShaderParameterGetList();

        var existingNames = new HashSet<string>();

        foreach ( var gp in shaderGps )
        {
            existingNames.Add( ( string )gp );
        }

        for ( var i = 0; i < this.data.numGlobalShaderProperties; i++ )
        {
            var prop = this.data.GetGlobalShaderPropertyAt(i);

            this.LogInfo("Prop:", i);

            // Null entries are skipped.
            if ( prop == null || existingNames.Contains( prop.GetPropertyName().propertyName ) ) continue ;

            this.LogInfo( i,">>", prop.GetPropertyName().propertyName ); 
            prop.AddAsGlobalUniform();
        }
    }    
    
    [Export]
    public bool ensureGlobalShaderPropertiesOnReady = true;

    [Export]
    public RenderingManagerData data = new RenderingManagerData();



    /// <summary>
    /// Searches blocks in array order, then the loose properties, and the first name match wins. A
    /// match of another type than T gives null through the cast, and inside the block loop that
    /// ends the search.
    /// </summary>
    public T GetShaderPropertyByName<T>( ShaderPropertyName name) where T:ShaderProperty
    {
        if ( data == null ) return null;

        if ( data.globalShaderPropertyBlocks != null )
        foreach ( var b in data.globalShaderPropertyBlocks )
        {
            var p = GetShaderPropertyByName( b.shaderProperties, name );

            if ( p != null ) return p as T;
        }

        return GetShaderPropertyByName( data.globalShaderProperties, name ) as T;
    }

    public ShaderProperty GetShaderPropertyByName( ShaderProperty[] properties,  ShaderPropertyName name)
    {
        if ( properties == null ) return null;

        return Arrays.Find(properties, (p) => p != null && p.GetPropertyName().propertyName == name.propertyName );
    }

    public override void _Ready()
    {
        if ( !this.ensureGlobalShaderPropertiesOnReady ) return;
        EnsureGlobalShaderProperties();
    }

    public override void _Process(double delta)
    {
        UpdateProperties();
    }

    List<AssignedShaderProperty> _assignedProperties = new List<AssignedShaderProperty>();

    void UpdateProperties()
    {
        if ( data == null ) return;

        // A count change means properties were added or removed, so the list is rebuilt before it
        // is indexed.
        if ( _assignedProperties.Count != data.numGlobalShaderProperties )
        {
            CreatePropertyList();
        }

        for ( int i = 0; i < data.numGlobalShaderProperties; i++)
        {
            // An entry that no longer matches the data by reference causes a full rebuild. The
            // call is then repeated, which finds every entry matching.
            if ( data.GetGlobalShaderPropertyAt(i) != _assignedProperties[i].property )
            {
                _assignedProperties.Clear();
                CreatePropertyList();
                UpdateProperties();
                return;
            }
            
            _assignedProperties[i].Update();
        }

       
    }

    void CreatePropertyList()
    {
        _assignedProperties.Clear();

        for (int i = 0; i < data.numGlobalShaderProperties; i++)
        {
            _assignedProperties.Add( AssignedShaderProperty.From( data.GetGlobalShaderPropertyAt(i)) );
        }

    }

    public static int GetStencilReferenceIndex( StencilLayer stencilLayer )
    {
        if ( stencilLayer == null ) return -1;

        // Positions are offset by one, so the first listed layer gives 1 and the third gives 3.
        // Null gives -1. With no manager, or a layer it does not list, the layer's own
        // fallBackIndex is returned.
        var renderingManager = Unique<RenderingManager>.Get();

        if ( renderingManager == null ) return stencilLayer.fallBackIndex;

        var index = Arrays.IndexOf( renderingManager.data.stencilLayers, stencilLayer );

        if ( index != -1 ) return index + 1;

        return stencilLayer.fallBackIndex;
    }
}
