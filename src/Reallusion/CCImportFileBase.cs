/*
 * Shared base for import objects that report through their owning CCImportFile: Error and Info
 * forward to its message list, and ValidateMember checks a JSON child before callers read it.
 */
using Godot;

namespace Welnevio.Reallusion;

public class CCImportFileBase
{
    /// <summary>
    /// Owner that receives this object's messages; set by the constructor.
    /// </summary>
    protected CCImportFile _importFile;

    public CCImportFile importFile
    {
        get { return _importFile; }
    }

    public CCImportFileBase( CCImportFile importFile )
    {
        _importFile = importFile;
    }
    
    public virtual void Error( params object[] items )
    {
        importFile._Error( items );
    }

    public virtual void Info( params object[] items )
    {
        importFile._Info( items ); 
    }

    /// <summary>
    /// Returns true only when parentNode is a non-null object that has the key name, and the value
    /// under that key has type jsonType. Each failure logs one error prefixed with contextInfo and
    /// returns false, so callers just return on false.
    /// </summary>
    public bool ValidateMember( JSONData parentNode, string name, string contextInfo, 
                                                       JSONDataType jsonType = JSONDataType.OBJECT )
    {
        if ( parentNode == null )
        {
            Error( contextInfo, "parent node is null" );
            return false;
        }

        if ( !parentNode.isObject )
        {
            Error( contextInfo, "parent node is not an object" );
            return false;
        }

        if ( !parentNode.isObject )
        {
            Error( contextInfo, "parent node is not an object" );
            return false;
        }        

        var obj = parentNode.AsObject();

        if ( !obj.HasKey( name ) )
        {
            Error( contextInfo, "parent node doesn't have the key:", name );
            return false;
        }

        var objectNode = obj.Get( name );

        if ( objectNode.dataType != jsonType )
        {
            Error( contextInfo, "node doesn't have the expected type " + jsonType, "it has:", 
                                objectNode.dataType );
            return false;
        }

        return true;
    }

}
