/*
 * Sends a leave-room request with no fields and registers for the AnsLeaveRoom answer.
 */
namespace EVDALIX.ELTATEC
{
    public class LeaveRoom : KLPMessageHandler<LeaveRoom>
    {
		public override void OnInitialize()
		{
			this.reqMessageType = global::ELTATEC.ReqMessageType.ReqLeaveRoom;
			this.ansMessageType = global::ELTATEC.AnsMessageType.AnsLeaveRoom;

			base.OnInitialize();
		}

		public override void Request()
		{
			Request(new global::ELTATEC.ReqLeaveRoom());
        }
    }
}
