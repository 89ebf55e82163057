/*
 * Contents message that relays a Buffer payload together with the ObjectId of its source.
 */
using System;
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public class ForwardFromObject : AnsContents
    {
        /// <summary>
        /// Unset, the source has the default ObjectType and serial 0.
        /// </summary>
        private ObjectId Source_;
        private Buffer Message_;
        
        public ForwardFromObject() : base(AnsMessageType.ForwardFromObject)
        {
        }
        
        public ObjectId Source { get { return Source_; } set { Source_ = value; } }
        public Buffer Message { get { return Message_; } set { Message_ = value; } }
    }
}
