/*
 * Declares editor-visible resources for per-mesh and per-material import settings, plus a reader
 * that turns a UTF-8 JSON file into a CCImportFile. The reader loads and parses the text, creates
 * the file object with its source path, and then lets ReadFrom fill in the rest.
 */
using System;
using System.IO.Compression;
using Godot;
using Welnevio;
using Welnevio.Reallusion;

namespace Welnevio.Reallusion
{
    [Tool]
    [GlobalClass]
    public partial class CCMaterialSettings:Resource
    {
        [Export] public string materialName;
        [Export] public int materialIndex;
        [Export] public string meshName;

        [Export] public CCMaterialType materialType;

        [Export] public int materialRenderPriority; 
        [Export] public bool assignRenderPriority;
        [Export] public int materialRenderPriorityIndexBack;
        [Export] public int materialRenderPriorityIndexFront;
        [Export] public CCImportConfiguration configuration;
    }


    [Tool]
    [GlobalClass]
    public partial class CCMaterialTarget:Resource
    {
        [Export] public string meshName = "";
        [Export] public int materialSurfaceIndex;
    }

    [Tool]
    [GlobalClass]
    public partial class  CCMeshSettings:Resource
    {
        [Export] public string meshName;
        /// <summary>
        /// Starts as an empty array rather than null, so code that walks the list needs no null
        /// check.
        /// </summary>
        [Export] public CCMaterialSettings[] materials = Array.Empty<CCMaterialSettings>();
    }

    public class CCImportTool
    {
        public CCImportFile Read( string path )
        {
            JSONData json = JSON.Parse( FilesSync.LoadUTF8( path ));

            CCImportFile importFile = new 
            (){ 
                path = path
            };

            // Runs after path is set, so the object already holds its source location while it is
            // being filled.
            importFile.ReadFrom( json );

            return importFile;
        }
    }

}
