/*
 * Wraps a string message in a ForwardToObject request addressed to the given object id and sends
 * it. The AnsForwardToObjectReq answer goes to the callbacks registered on this handler.
 */
namespace EVDALIX.ELTATEC
{
    public class ForwardObject : KLPMessageHandler<ForwardObject>
    {
		public override void OnInitialize()
		{
			this.reqMessageType = global::ELTATEC.ReqMessageType.ReqForwardToObjectReq;
			this.ansMessageType = global::ELTATEC.AnsMessageType.AnsForwardToObjectReq;

			base.OnInitialize();
		}

        public void Request(global::ELTATEC.ObjectId id, string message)
        {
			var forwardObject = new global::ELTATEC.ForwardToObject();
			forwardObject.Destination = id;
			forwardObject.Message = message;

			Request(forwardObject);
        }
    }
}
