using System;
using System.Collections.Generic;

namespace Welnevio
{
  /// <summary>
  /// A list of listeners for events of type T. Listeners added with Once are removed when they
  /// receive their first event. Listeners may add or remove listeners while an event is
  /// dispatched; the change applies from the next event on.
  /// </summary>
  public class EventSlot<T>
  {
    class Listener
    {
      public Action<T> action;
      public bool once;
    }

    List<Listener> _listeners = new List<Listener>();

    public void AddAction( Action<T> action )
    {
      _listeners.Add( new Listener(){ action = action, once = false } );
    }

    public void Once( Action<T> action )
    {
      _listeners.Add( new Listener(){ action = action, once = true } );
    }

    /// <summary>
    /// Removes every registration of the action, also ones added with Once.
    /// </summary>
    public void RemoveAction( Action<T> action )
    {
      _listeners.RemoveAll( l => l.action == action );
    }

    public void DispatchEvent( T e )
    {
      var listeners = _listeners.ToArray();

      _listeners.RemoveAll( l => l.once );

      foreach ( var l in listeners )
      {
        l.action( e );
      }
    }
  }
}
