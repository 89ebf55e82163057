/*
 * Base class for objects that receive KLP answers; its queue calls are forwarded to KLPDispatcher.
 * KLPAnswerInfo holds the target, the name of the method to call and the answer, and Clone copies
 * those three references into a new instance.
 */
using UnityEngine;
using System;

namespace EVDALIX.ELTATEC
{
	public class KLPMonoBehaviour : MonoBehaviour
	{
		public void AddMessage(KLPAnswerInfo answerInfo)
		{
			KLPDispatcher.Instance.AddMessage(answerInfo);
		}

		public void ClearMessage()
		{
			KLPDispatcher.Instance.ClearMessage(this);
		}
    }
	
	public class KLPAnswerInfo : ICloneable
	{
		public KLPMonoBehaviour TargetObject {get;set;}
		public string TargetObjectMethod {get;set;}
		public global::ELTATEC.IAnswer AnswerMessage {get;set;}

		public object Clone()
		{
			return new KLPAnswerInfo() 
			{
				TargetObject = this.TargetObject,
				TargetObjectMethod = this.TargetObjectMethod,
				AnswerMessage = this.AnswerMessage,
			};
		}
	}
}
