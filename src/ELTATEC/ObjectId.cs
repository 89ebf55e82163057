/*
 * Names an object by a type and a serial; both fields are public and can be changed.
 */
using Thrift.Protocol;
using Thrift.Transport;

namespace ELTATEC
{
    public struct ObjectId
    {
	    public ObjectType type;
	    public long serial;
        
	    public ObjectId(ObjectType typeValue,
                long serialValue)
	    {
		    type = typeValue;
		    serial = serialValue;
	    }
	
    }
}
