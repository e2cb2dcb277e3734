/*
 * A 3D scene node with physics references, editor buttons that recenter on children or set a floor
 * pivot, and a lazily built list of network members. The first call to GetNetworkNodeMembers
 * builds the list through CreateNetworkNodeMembers, subscribes the message handler to the slot,
 * then binds each member to this node. Later calls return the cached list. Subclasses add members
 * or handle messages by overriding the virtual hooks.
 */
using System.Collections.Generic;
using Godot;
using Welnevio;

namespace Welnevio
{
    [Tool, GlobalClass, Icon("res://addons/welnevio_action_library/Icons/GameObject3D.svg")]
  public partial class GameObject3D:Node3D, INetworkNode
{
    [ExportGroup("Physics", "")]
    [Export]
      public PhysicsBody3D body;
    [Export]
      public Node3D origin;

    [ExportCategory("Networking")]
    [ExportGroup("Network Settings", "")]
    [Export]
    public NetworkTransportType networkType = NetworkTransportType.Never_Networked;
    [Export]
    public int networkOwner = 0;

    protected NetworkNodeSlot _networkNodeSlot = new NetworkNodeSlot();
    protected List<NetworkNodeMember> _networkNodeMembers;

    [ExportToolButton("Center On Children")]
    public Callable centerOnChildrenButton => Callable.From(() =>
    {
        Node3DExtensions.CenterOnChildren( this, false, true );
    });

    [ExportToolButton("Floor Pivot")]
    public Callable floorPivotButton => Callable.From(() =>
    {
        Node3DExtensions.FloorPivot( this, true );
    });


    // -----------------------------------
    // networking

    public NetworkTransportType GetNetworkType() => networkType;
    
    public int GetNetworkOwner() => networkOwner;

    public virtual List<NetworkNodeMember> GetNetworkNodeMembers()
    {
      // The cached list doubles as the initialized flag, so subscribing and binding happen only
      // once.
      if( _networkNodeMembers != null )
      {
        return _networkNodeMembers;
      }

      _networkNodeMembers = CreateNetworkNodeMembers();
      _networkNodeSlot.onMessage.AddAction( _OnNetworkMessageReceived );
      // Binding runs after the field is assigned because InitializeNetworkMembers iterates
      // _networkNodeMembers.
      InitializeNetworkMembers();
      return _networkNodeMembers;
    }

    protected virtual List<NetworkNodeMember> CreateNetworkNodeMembers()
    {
      return new List<NetworkNodeMember>()
      {
        _networkNodeSlot
      };
    }

    protected virtual void InitializeNetworkMembers()
    {
      for( int i = 0 ; i < _networkNodeMembers.Count ; i++ )
      {
        _networkNodeMembers[ i ]._SetNode( this );
      }
    }

    protected virtual void _OnNetworkMessageReceived( NetworkMessageEvent m )
    {

    }

    // ----------------------------------------------------
}
}
