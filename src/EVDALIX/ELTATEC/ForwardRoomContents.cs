/*
 * Wraps a contents buffer in a ForwardToRoomContents request and sends it. The
 * AnsForwardToRoomContentsReq answer is passed to the callbacks registered on this handler.
 */
using System;

namespace EVDALIX.ELTATEC {
public class ForwardRoomContents : KLPMessageHandler<ForwardRoomContents>
{
	public override void OnInitialize()
	{
		this.reqMessageType = global::ELTATEC.ReqMessageType.ReqForwardToRoomContentsReq;
		this.ansMessageType = global::ELTATEC.AnsMessageType.AnsForwardToRoomContentsReq;

		base.OnInitialize();
	}

	public void Request(global::ELTATEC.Buffer contentsMessage)
	{
		var forwardRoomContents = new global::ELTATEC.ForwardToRoomContents();
		forwardRoomContents.ContentsMessage = contentsMessage;

		this.Request(forwardRoomContents);
	}
}
}
