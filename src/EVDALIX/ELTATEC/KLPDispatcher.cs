/*
 * Drives the KLP connection from Unity's update loop. Update polls KLPConnector, and FixedUpdate
 * drains the queue of answer callbacks, calling each target's named method through SendMessage
 * with the answer as its argument. Enqueueing, dequeueing and clearing all take the same lock.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace EVDALIX.ELTATEC
{
    public sealed class KLPDispatcher : SingletonMonoBehaviour<KLPDispatcher>
    {
		private object thisLock = new object();
		private Queue<KLPAnswerInfo> queueHandler = new Queue<KLPAnswerInfo>();

        public void AddMessage(KLPAnswerInfo answerInfo)
        {
			lock (thisLock)
			{
				this.queueHandler.Enqueue(answerInfo);
			}
        }

		void Update()
		{
			if (KLPConnector.IsActive)
				KLPConnector.Instance.Update();
		}

		void FixedUpdate()
		{
			this.CallbackHandler();
		}

		void CallbackHandler()
		{
			KLPAnswerInfo answerInfo = null;

			while (this.queueHandler.Count > 0)
			{
				lock (thisLock)
				{
					answerInfo = this.queueHandler.Dequeue();
				}

				if (answerInfo == null)
					continue;

				// Unity's == also treats a destroyed component as null, so callbacks for destroyed
				// targets are dropped.
				if (answerInfo.TargetObject == null)
					continue;

        		answerInfo.TargetObject.SendMessage(answerInfo.TargetObjectMethod, answerInfo.AnswerMessage);
			}
		}
		
		public void ClearMessage(KLPMonoBehaviour obj)
		{
			lock (thisLock)
			{
				// Rebuilds the queue in order, keeping every message whose target is not obj.
				Queue<KLPAnswerInfo> clearedQueue = new Queue<KLPAnswerInfo>();
				while (queueHandler.Count > 0)
				{
					var message = queueHandler.Dequeue();
					if (System.Object.ReferenceEquals(message.TargetObject, obj) == false)
					{
						clearedQueue.Enqueue(message);
					}
				}
				queueHandler = clearedQueue;
			}
		}
    }
}
