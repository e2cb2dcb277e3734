/*
 * Parses the root of a character import JSON and collects every error and info message in a list
 * instead of throwing. The root must be an object with exactly one key. That key becomes name, and
 * its "Object" member, which must itself be an object, is handed to a new CCObjectInfo.
 */
using Godot;
using System;
using System.Collections.Generic;

namespace Welnevio.Reallusion;

public class CCImportFile: CCImportFileBase
{
    public string name;

    public CCObjectInfo ccObject;

    public string path;

    public string directory
    {
        // Parent folder of path; texture paths are resolved against it.
        get{ return FilePath.Absolute( path ).CreateAbsoluteParent().fullPath; }
    }

    public List<Message> messages = new List<Message>();

    public CCImportFile():base( null )
    {
        // The base is built with null because the file is its own owner; pointing _importFile at
        // itself makes Error and Info land in messages.
        _importFile = this;
    }


    public void _Error( params object[] items )
    {
        Messages.Error( messages, RJLog.GetLogString( items ) );
    }
    
    public void _Info( params object[] items )
    {
        Messages.Info( messages, RJLog.GetLogString( items ) );
    }
    
    public void ReadFrom( JSONData data )
    {
        // Each failed check logs a message and returns early, leaving ccObject null.
        if ( data == null )
        {
            Error( "Root is null" );
            return;
        }

        if ( data.dataType != JSONDataType.OBJECT )
        {
            Error( "Invalid root, not an object, actual type: ", data.dataType );
            return;
        }

        var rootObject = data.AsObject();

        if (  rootObject.keys.Count == 0 )
        {
            Error( "Root has no children" );
            return;
        }

        if (  rootObject.keys.Count > 1  )
        {
            Error( "Root has more than one child" );
            return;
        }

        string key = rootObject.keys[ 0 ];

        this.name = key;

        Info( "Found root object:", name );

        JSONObject root = rootObject.GetObject( key );

        var objectKey = "Object";

        if ( !ValidateMember( root, objectKey, 
                              "Checking cc object", JSONDataType.OBJECT )  )
        {
            return;
        }

        var ccObject = root.GetObject( objectKey );

        this.ccObject = new CCObjectInfo( this );
        this.ccObject.ReadFrom( ccObject );
    }



}
