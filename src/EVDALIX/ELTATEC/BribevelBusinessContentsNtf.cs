/*
 * Receives the business-contents notification from the server; its request type is only set to
 * ReqAlive.
 */
namespace EVDALIX.ELTATEC
{
    public class BribevelBusinessContentsNtf : KLPMessageHandler<BribevelBusinessContentsNtf>
    {
		public override void OnInitialize()
		{
			this.reqMessageType = global::ELTATEC.ReqMessageType.ReqAlive;
			this.ansMessageType = global::ELTATEC.AnsMessageType.AnsBribevelBusinessContentsNtf;

			base.OnInitialize();
		}
    }
}
