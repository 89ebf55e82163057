/*
 * Declares an abstract message base holding a message id and a q protocol value, whose subclasses
 * read their content from a memory stream, plus two classes that have only empty constructors.
 */
using System;
using System.IO;
using EVDALIX.Protocol;
namespace A{
public abstract class MessageBase{
private uint messageId;
private EVDALIX.Protocol.q protocol;
public abstract Boolean ReadFrom(System.IO.MemoryStream stream);
public MessageBase(uint messageId,EVDALIX.Protocol.q protocol){this.messageId = messageId;this.protocol = protocol;}
public MessageBase(){}


		public uint MessageId
		{
			get { return this.messageId; }
		}
		public EVDALIX.Protocol.q Protocol
		{
			get { return this.protocol; }
			set { this.protocol = value; }
		}

}
public class ReservedTypeC{
public ReservedTypeC(){}
}
public class ReservedTypeE{
public ReservedTypeE(){}
}
}
