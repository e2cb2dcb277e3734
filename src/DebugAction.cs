/*
 * Collects debug messages during a run and shows them in the editor. Verbose, Info, Warning and
 * Error append a DebugMessage to the private list. Nothing reaches the exported messages array
 * until FinishMessages copies the list, and ClearMessages empties both. UpdateStatus counts errors
 * and warnings in the private list, so it also counts messages added since the last clear that
 * have not been finished yet. The Run button passes this action to Action.Trigger.
 */
using Godot;
using System;
using System.Collections.Generic;


namespace Welnevio
{
    [Tool]
    [GlobalClass]
    public partial class DebugAction : SequenceAction
    {
        protected const string name = "Run";

        protected List<DebugMessage> _messages = new List<DebugMessage>();

        public void ClearMessages()
        {
            _messages.Clear();
            messages = Array.Empty<DebugMessage>();
        }


        public void FinishMessages()
        {
            messages = _messages.ToArray();
        }

        /// <summary>
        /// A non-empty status gets a comma before the error and warning counts; an empty one leads
        /// straight into them.
        /// </summary>
        public virtual void UpdateStatus( string status)
        {
            this.status = RJLog.Stringify(
                status + ( status == "" ? "" : ","),
                "Errors:", _messages.FindAll( (DebugMessage m)=>{ return m.type == MessageType.Error; }).Count.ToString() + ",",
                "Warnings:", _messages.FindAll( (DebugMessage m)=>{ return m.type == MessageType.Warning; }).Count
            );
        }

        [Export]
        public DebugMessage[] messages = Array.Empty<DebugMessage>();
        
        [ExportToolButton("Run")]
        public Callable RunButton => Callable.From( ()=>
        {
            Action.Trigger( this );
        });


        [Export( PropertyHint.MultilineText )]
        public string status = "";


        /// <summary>
        /// n must not be null, because its path and hierarchy name are read. The content starts
        /// with that hierarchy name, joined by " ▸ ", and then a colon.
        /// </summary>
        private void AddMessage( MessageType type, Node n, params object[] messages )
        {
            DebugMessage msg = new DebugMessage();
            msg.type = type;

            msg.node = n.GetPath();
            msg.content = HierarchyName.Of( n, " ▸ " ) + ":" + RJLog.Stringify( messages );

            _messages.Add( msg );
        }

        
        /// <summary>
        /// Leaves node unset; only the node-less Verbose overload reaches here.
        /// </summary>
        private void AddMessage( MessageType type, params object[] messages )
        {
            DebugMessage msg = new DebugMessage();
            msg.type = type;

            msg.content = RJLog.Stringify( messages );

            _messages.Add( msg );
        }



        public void Verbose( Node n, params object [] messages )
        {
            AddMessage( MessageType.Verbose, n, messages );
        }

        public void Verbose( params object [] messages )
        {
            AddMessage( MessageType.Verbose, messages );
        }

        public void Info( Node n, params object [] messages )
        {
            AddMessage( MessageType.Info, n, messages);
        }

        
        public void Error( Node n, params object [] messages )
        {
            AddMessage( MessageType.Error, n, messages);

        }

        public void Warning( Node n, params object [] messages )
        {
            AddMessage( MessageType.Warning, n, messages);
        }
    }
}
