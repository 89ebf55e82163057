/*
 * Receives the logout notification; its request type is only set to ReqAlive.
 */
namespace EVDALIX.ELTATEC
{
    public class LogoutNtf : KLPMessageHandler<LogoutNtf>
    {
		public override void OnInitialize()
		{
			this.reqMessageType = global::ELTATEC.ReqMessageType.ReqAlive;
			this.ansMessageType = global::ELTATEC.AnsMessageType.AnsLogoutNtf;

			base.OnInitialize();
		}
    }
}
