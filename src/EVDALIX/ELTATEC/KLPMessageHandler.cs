/*
 * Base class for each KLP message type, shared as one singleton per subclass. The constructor
 * calls OnInitialize, where a subclass sets its request and answer types and then calls the base
 * version. The base version registers OnAnswer with KLPConnector under that answer type. Requests
 * go out through the connector, and each answer is copied once per registered callback and queued
 * on the dispatcher.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EVDALIX.ELTATEC
{
	public abstract class KLPMessageHandler<TMsg> : Singleton<TMsg>
	{
		protected KLPConnector serverLink;

		protected global::ELTATEC.ReqMessageType reqMessageType;
		protected global::ELTATEC.AnsMessageType ansMessageType;

		protected List<KLPAnswerInfo> listTargetInfo = new List<KLPAnswerInfo>();

		public KLPMessageHandler()
		{
			OnInitialize();
		}

		public virtual void OnInitialize()
		{
			serverLink = KLPConnector.Instance;
			serverLink.RegisterAnswerHandler(ansMessageType, OnAnswer);
		}

		public virtual void Request()
		{
			
		}
		
		public void AddAnswerCallback(KLPMonoBehaviour targetObject, string targetMethod)
		{
			// Removing the same target and method first keeps each pair registered at most once.
			this.RemoveAnswerCallback(targetObject, targetMethod);
			
			var newTargetInfo = new KLPAnswerInfo();
			newTargetInfo.TargetObject = targetObject;
			newTargetInfo.TargetObjectMethod = targetMethod;
			
			listTargetInfo.Add(newTargetInfo);
		}
		
		public void RemoveAnswerCallback(KLPMonoBehaviour targetObject, string targetMethod)
		{
			foreach (var info in listTargetInfo)
			{
				if (info.TargetObject == targetObject &&
				    info.TargetObjectMethod == targetMethod)
				{
					listTargetInfo.Remove(info);
					// Returns right after removing, so the list is not enumerated again after it
					// changes.
					return;
				}
			}
		}

		public void ClearAnswerCallback()
		{
			listTargetInfo.Clear();
		}
		
        protected void Request(global::ELTATEC.IRequest req)
        {
            if (serverLink == null)
                return;

			serverLink.Send(req);
		}
		
		protected virtual void OnAnswer(global::ELTATEC.IAnswer ans)
		{
			foreach (var info in listTargetInfo)
			{
				info.AnswerMessage = ans;
				info.TargetObject.AddMessage((KLPAnswerInfo)info.Clone());
			}
		}
	}
}
