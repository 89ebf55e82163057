/*
 * Receives the login-complete notification; its request type is only set to ReqAlive.
 */
namespace EVDALIX.ELTATEC
{
    public class LoginCompleteNtf : KLPMessageHandler<LoginCompleteNtf>
    {
		public override void OnInitialize()
		{
			this.reqMessageType = global::ELTATEC.ReqMessageType.ReqAlive;
			this.ansMessageType = global::ELTATEC.AnsMessageType.AnsLoginCompleteNtf;

			base.OnInitialize();
		}
    }
}
