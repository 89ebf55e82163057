/*
 * Sends business-contents requests to the contents server. The URL is the configured
 * url.contents_server value with the command appended, and the body defaults to an empty JSON
 * object.
 */
using EVDALIX.DataPool;

namespace EVDALIX.ELTATEC
{
    public class BribevelBusinessContents : KLPMessageHandler<BribevelBusinessContents>
    {
		public override void OnInitialize()
		{
			// Both message types must be set before base.OnInitialize, because it registers the
			// answer handler under ansMessageType.
			this.reqMessageType = global::ELTATEC.ReqMessageType.ReqBribevelBusinessContents;
			this.ansMessageType = global::ELTATEC.AnsMessageType.AnsBribevelBusinessContents;

			base.OnInitialize();
		}

        public override void Request()
        {
        }

		public void Request(string command)
		{
			Request(command, "{}");
		}

		public void Request(string command, string body)
		{
			var ppbc = new global::ELTATEC.ReqBribevelBusinessContents();
			ppbc.BusineesContentsMessage = body;
			ppbc.URL = DataPool.ConfigInfo.Instance.FindInfo("url.contents_server") + command;
            this.Request(ppbc);
        }
    }
}
