/*
 * Bridges Unity C# calls to a static Java class on Android through JNI. The constructor caches the
 * current Unity activity, which Initialize passes to Java. Each call creates the Java class handle
 * anew and disposes it afterwards. Unit status results come back through a Java proxy, which
 * converts the Java objects into C# models before calling the caller's delegate.
 */
using System;
using UnityEngine;
using Zalnotro.Internal.Interface;
using Zalnotro.Model;

namespace Zalnotro.Internal.Platform.Android
{
	internal class CoreClient : ICoreClient
	{
		/// <summary>
		/// Stays null if the constructor returns early, in which case Initialize does nothing.
		/// </summary>
		private AndroidJavaObject activity;

		public CoreClient()
		{
			using(AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				if(unityPlayerClass ==null)
				{
					return;
				}
				
				activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}

		public void Initialize(string mdeidaId, string mediaSecret, string callbackTag)
		{
			using(AndroidJavaClass unityClass = new AndroidJavaClass("com.nps.zalnotro.core.Zalnotro"))
			{
				if(activity ==null)
				{
					return;
				}
				if(unityClass == null)
				{
					return;
				}
			
				unityClass.CallStatic("initialize",activity,mdeidaId,mediaSecret,callbackTag);
			}
		}

		public void SetUserId(string userId)
		{
			using(AndroidJavaClass unityClass = new AndroidJavaClass("com.nps.zalnotro.core.Zalnotro"))
			{
				if(unityClass == null)
				{
					return;
				}
				
				// A false return from Java is raised as an ArgumentException with no message.
				if(!unityClass.CallStatic<bool>("setUserId",userId))
				{
					throw new ArgumentException();
				}
			}
		}

		public void GetUnitStatus(string unitId , Action <ZalnotroError, UnitStatus> callback)
		{
			using(AndroidJavaClass unityClass = new AndroidJavaClass("com.nps.zalnotro.core.Zalnotro"))
			{
				// Java calls onResult on this proxy by name, matching the interface named in its
				// base constructor.
				IUnitStatus iCallback = new IUnitStatus(callback);
				unityClass.CallStatic("getUnitStatus",unitId,iCallback);
			}
		}
	}

	public  class IUnitStatus : AndroidJavaProxy
	{
		private Action <ZalnotroError , UnitStatus> callback;

		public IUnitStatus(Action < ZalnotroError , UnitStatus> callback) : base("com.nps.zalnotro.model.IUnitStatus")
		{
			this.callback = callback;
		}

		/// <summary>
		/// Each argument is converted only when non-null, so the callback may receive an error, a
		/// status, both or neither.
		/// </summary>
		private void onResult(AndroidJavaObject error , AndroidJavaObject unitStatus)
		{
			if(callback==null)
			{
				return;
			}

			ZalnotroError adError = null;
			if(error != null)
			{
				adError = Utils.ConvertToZalnotroError(error);
			}

			UnitStatus status = null;
			if(unitStatus != null)
			{
				status = Utils.ConvertToUnitStatus(unitStatus);
			}

			callback(adError,status);
		}
	}	
}
