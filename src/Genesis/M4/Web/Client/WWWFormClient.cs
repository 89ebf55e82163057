/*
 * Posts one form at a time and reports the result through PostComplete, polling the request each
 * frame in Update against its own timeout; a static coroutine offers the same wait for one-off
 * requests.
 */
using System;

using Genesis.M4.Events;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Genesis.M4.Web.Client
{
	public class WWWFormClient : MonoBehaviour 
	{
		#region Event Handlers
		public EventHandler<WWWFormEventArgs> PostComplete;
		#endregion

		#region Members
		WWW m_oRequest;
		
		/// <summary>
		/// Seconds before Update gives up; zero or less waits without limit.
		/// </summary>
		[SerializeField]
		public float Timeout = 10f;

		/// <summary>
		/// Guarded by m_oLock; while it is true, DoFormRequest drops new requests without telling
		/// the caller.
		/// </summary>
		[SerializeField]
		private bool m_bActiveRequest;

		[SerializeField]
		private float m_fTimer;

		private object m_oLock = new object();
		#endregion

		#region Methods
		public void DoFormRequest(string sURL, WWWForm oData)
		{
			lock(m_oLock)
			{
				if (m_bActiveRequest == true)
				{
					return;
				}

				m_bActiveRequest = true;
			}

			m_fTimer = 0f;

			m_oRequest = new WWW(sURL, oData);
		}
		
		void Update()
		{
			if (m_oRequest == null)
			{
				return;
			}

			m_fTimer += Time.deltaTime;

			if (m_oRequest.isDone)
			{				
				// Cleared before PostComplete fires, so a handler can start its next request at
				// once.
				WWW oRequest = m_oRequest;
				m_oRequest = null;
				lock(m_oLock) {
					m_bActiveRequest = false;
				}

				if (PostComplete != null)
				{
					if (string.IsNullOrEmpty(oRequest.error))
					{
						PostComplete(this, new WWWFormEventArgs(oRequest.text, string.Empty));
					} else {
						PostComplete(this, new WWWFormEventArgs(oRequest.text, oRequest.error));
					}
				}
			} else
			{
				// With Timeout 10 this fires on the first frame where the summed frame times reach
				// 10 seconds, and it reports an empty body with error "timeout".
				if (Timeout > 0f && m_fTimer >= Timeout)
				{
					m_oRequest = null;
					lock(m_oLock) {
						m_bActiveRequest = false;
					}

					if (PostComplete != null)
					{
						PostComplete(this, new WWWFormEventArgs(string.Empty, "timeout"));
					}
				}
			}

			if (m_oRequest == null) {
				lock(m_oLock) {
					m_bActiveRequest = false;
				}
			}
		}
		#endregion

		#region Static Methods
		/// <summary>
		/// Sends a GET when form is null and a POST otherwise, with a fixed 10-second wait; the
		/// callback gets success, body and error.
		/// </summary>
		public static System.Collections.IEnumerator WebRequest(string url, WWWForm form, Action<bool, string, string> callback) {
			WWW request = null;
			if (form == null) {
				request = new WWW(url);
			} else {
				request = new WWW(url, form);
			}

			float timeOut = 10.0f;
			while(!request.isDone) {
				yield return null;
				timeOut -= Time.deltaTime;
				
				if (timeOut <= 0 && !request.isDone) {
					if (null != callback) {
						callback(false, string.Empty, "timeout");
					}
					yield break;
				}
			}

			if (null != callback) {
				callback(string.IsNullOrEmpty(request.error), request.text, request.error);
			}
		}
		#endregion
	}
}
