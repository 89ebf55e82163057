using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SelleDor.Unity;

public class Footer : MonoBehaviour {

	private string previousLogText = string.Empty;
	private Text logTextComponent;
	private Scrollbar scrollbar;
	private ScrollRect scrollview;

	/// <summary>
	/// These are static, so the log is shared by every Footer and outlives scene reloads.
	/// </summary>
	public static int curLogTextSize = 0;
	public static int limitLogTextSize = 10000;
	public static Queue<string> logQueue = new Queue<string>();

	void Start(){
		if(logTextComponent == null){
			logTextComponent = GameObject.Find ("LogText").GetComponent<Text> ();
		}

		if(scrollbar == null){
			scrollbar = GameObject.Find ("Canvas/LogPanel/Scrollbar").GetComponent<Scrollbar> ();
		}
		
		if (scrollview == null) {
			scrollview = GameObject.Find ("Canvas/LogPanel/ScrollView").GetComponent<ScrollRect> ();
		}
		
		if (scrollbar != null) {
			if (scrollview != null) {
				ScrollUtil.ScrollEnd (scrollview, scrollbar);
			}
		}

		// Keeps the total character count at or below limitLogTextSize by dropping the oldest
		// messages. With the 10000 limit, 9000 already stored and a new 2000-character message,
		// the oldest ones are dequeued until the count is 11000 minus the removed lengths, which
		// must reach 10000 or less. A single message longer than the limit empties the queue, and
		// is then kept as the only entry.
		PPUtils.AppendLog = (msg) => {
			curLogTextSize += msg.Length;
			while(curLogTextSize > limitLogTextSize && logQueue.Count > 0){
				string removeMsg = logQueue.Dequeue ();
				curLogTextSize -= removeMsg.Length;
			}
			logQueue.Enqueue(msg);
		};
	}

	void Update () {
		this.logTextComponent.fontSize = IsDevicePortrait() ? 11 : 17;

		string appendString = string.Empty;
		// Iterates over a copy, so an AppendLog call made while the text is being built cannot
		// invalidate the enumeration.
		foreach(string queueElem in new Queue<string>(logQueue).ToArray()){
			string baseString = "- " + queueElem + "\n\n";
			appendString += baseString;
		}
		logTextComponent.text = appendString;

		int totalLogSize = logTextComponent.text.Length;

		// Scrolls only when the rendered length changes, so the user can scroll back while no new
		// lines arrive.
		if (totalLogSize != oldTotalLogSize) 
		{
			oldTotalLogSize = totalLogSize;
			// have newly push data
			ScrollUtil.ScrollEnd (scrollview, scrollbar);

		}
	}
	
	private int oldTotalLogSize = 0;
	public void ClearLogText()
	{
		logQueue.Clear ();
		curLogTextSize = 0;
		logTextComponent.text = string.Empty;
	}

    /// <summary>
    /// Any orientation that is not landscape counts as portrait, including FaceUp, FaceDown and
    /// Unknown.
    /// </summary>
    private bool IsDevicePortrait() {
        DeviceOrientation deviceOrientation = ScreenUtil.getCurrentOrientation();
        if (deviceOrientation == DeviceOrientation.LandscapeLeft || deviceOrientation == DeviceOrientation.LandscapeRight) {
            return false;
        }

        return true;
    }
}
