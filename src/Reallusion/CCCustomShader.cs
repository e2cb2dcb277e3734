/*
 * Holds one named custom shader block from a character import and answers queries about its
 * variables and image textures. ReadFrom must run first. It keeps the JSON object that every Get
 * method reads through ByPath under its "Variable" or "Image" section. For the eye occlusion
 * shader it also fills the two shadow colour properties. Texture getters resolve the stored
 * "Texture Path" against the import file's directory and load it through Godot's resource loader;
 * the named getters only choose the image key.
 */
using Godot;
using System;
using System.Collections.Generic;

using System.IO;

namespace Welnevio.Reallusion;

public class CCCustomShader: CCImportFileBase
{
    public string name;
    /// <summary>
    /// Set by ReadFrom and null until then, so the Get methods cannot be used before it.
    /// </summary>
    JSONObject _jsonObject;


    /// <summary>
    /// Filled only for the "RLEyeOcclusion" shader, from keys inside its "Variable" object; check
    /// exists or use GetOr before reading value.
    /// </summary>
    public CCJSONProperty<List<float>> shadowTopColor = new CCJSONProperty<List<float>>( "Shadow Color" );
    public CCJSONProperty<List<float>> shadowBottomColor = new CCJSONProperty<List<float>>( "Shadow2 Color" );

    public CCCustomShader( CCImportFile file, string name ):base( file )
    {
        this.name = name;
    }

    public void ReadFrom( JSONObject jsonObject )
    {
        this._jsonObject = jsonObject;
        // Other shader names read nothing here, but the stored object still serves the Get
        // methods.
        if ( name == "RLEyeOcclusion" )
        {
            ReadEyeOcclusion( jsonObject );
        }

        if ( name == "RLEye" )
        {
            ReadEye( jsonObject );
        }
    

    }

    void ReadEyeOcclusion( JSONObject jsonObject )
    {
        var variables = jsonObject.GetObject( "Variable");
        shadowTopColor.Read( variables );
        shadowBottomColor.Read( variables );
    }

    /// <summary>
    /// Falls back to alternative when "Variable"/name is absent, so by default a missing key reads
    /// as 0.
    /// </summary>
    public float GetFloatVariable( string name, float alternative = 0 )
    {
        var j = _jsonObject.ByPath<JSONValue>( "Variable", name );

        if ( j == null )
        {
            return alternative;
        }

        return j.floatValue;
    }   

    /// <summary>
    /// Reads the array stored under "Variable"/name; the entry is expected to be present.
    /// </summary>
    public List<float> GetFloatArrayVariable( string name )
    {
        var j = _jsonObject.ByPath<JSONArray>( "Variable", name );

        return j.AsFloatList();
    }

    public Vector3 GetVector3Variable( string name )
    {
        var list = GetFloatArrayVariable( name );

        Vector3 v = Vector3.Zero;

        // The list needs at least three entries; only the first three are used.
        v.X = list[ 0 ];
        v.Y = list[ 1 ];
        v.Z = list[ 2 ];

        return v;
    }

    public Godot.Color GetColorVariable( string name, float basis, bool sRGB )
    {
        // basis goes to ColorX.From together with the raw values; with sRGB true the result is
        // then converted from linear to sRGB.
        var c = ColorX.From( GetFloatArrayVariable( name ), basis );

        if ( sRGB )
        {
            c = ColorX.LinearToSRGB( c );
        }

        return c;
    }

    public Vector3 GetColorVariableAsVector3( string name, float basis, bool sRGB )
    {
        var c = GetColorVariable( name, basis, sRGB );    

        return new Vector3( c.R, c.G, c.B );
    }

    public string GetImageTexturePath( string name )
    {
        var j = _jsonObject.ByPath<JSONValue>( "Image", name, "Texture Path" );    

        if ( j == null )
        {
            return null;
        }

        return j.stringValue;
    }

    public Texture2D GetImageTexture( string name )
    {
        var path = GetImageTexturePath( name );        

        // A missing image entry has no texture.
        return path == null ? null : GetTextureFromRelativePath( path );
    }

    private Texture2D GetTextureFromRelativePath( string relativePath )
    {
        // Texture paths in the JSON are relative to the folder that holds the import file.
        var full = FilePath.Absolute( importFile.directory ).MakeRelative( relativePath );

        try
        {
            // Reuse mode returns the cached resource when the same path was already loaded.
            return ResourceLoader.Load<Texture2D>( full.fullPath, 
                                                   cacheMode:ResourceLoader.CacheMode.Reuse );
        }
        catch ( Exception e )
        {
            RJLog.Error( "Could not load texture", relativePath, full.fullPath  );
            RJLog.Error( e );
        }

        return null;
    }   

    void ReadEye( JSONObject jsonObject )
    {
        
    }



    public Texture2D GetIrisNormal()
    {
        return GetImageTexture( "Iris Normal" );
    }

    public Texture2D GetMicroNormal()
    {
        return GetImageTexture( "MicroNormal" );
    }

    public Texture2D GetMicroNormalMask()
    {
        return GetImageTexture( "MicroNormalMask" );
    }
    
    public Texture2D GetSpecularMask()
    {
        return GetImageTexture( "Specular Mask" );
    }

    public Texture2D GetSSSMap()
    {
        return GetImageTexture( "SSS Map" );
    }
    public Texture2D GetTransmisionMap()
    {
        return GetImageTexture( "Transmission Map" );
    }
    
    public Texture2D GetHairRootMap()
    {
        return GetImageTexture( "Hair Root Map" );
    }

    public Texture2D GetHairFlowMap()
    {
        return GetImageTexture( "Hair Flow Map" );
    }

    public Texture2D GetHairIDMap()
    {
        return GetImageTexture( "Hair ID Map" );
    }

}
