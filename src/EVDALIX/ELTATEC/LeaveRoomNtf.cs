/*
 * Receives the leave-room notification; its request type is only set to ReqAlive.
 */
namespace EVDALIX.ELTATEC
{
    public class LeaveRoomNtf : KLPMessageHandler<LeaveRoomNtf>
    {
		public override void OnInitialize()
		{
			this.reqMessageType = global::ELTATEC.ReqMessageType.ReqAlive;
			this.ansMessageType = global::ELTATEC.AnsMessageType.AnsLeaveRoomNtf;

			base.OnInitialize();
		}
    }
}
