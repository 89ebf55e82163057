/*
 * Receives the notice notification; its request type is only set to ReqAlive.
 */
namespace EVDALIX.ELTATEC
{
    public class NoticeNtf : KLPMessageHandler<NoticeNtf>
    {
		public override void OnInitialize()
		{
			this.reqMessageType = global::ELTATEC.ReqMessageType.ReqAlive;
			this.ansMessageType = global::ELTATEC.AnsMessageType.AnsNoticeNtf;

			base.OnInitialize();
		}
    }
}
