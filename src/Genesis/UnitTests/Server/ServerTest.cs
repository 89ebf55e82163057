using Genesis.M4.Web.Client;

using UnityEngine;
using Genesis.M4.Events;


namespace Genesis.UnitTests.Server
{
    /// <summary>
    /// This class MUST be the base class for all UnityTest classes
    /// </summary>
	public abstract class ServerTest : MonoBehaviour
	{
		/// <summary>
		/// Every server test exposes these values and must eventually set IsFinished after run is
		/// called.
		/// </summary>
		public abstract string GameID{get;}
		public abstract int NumberOfSpins{get;}
		public abstract float ExpectedRTP{get;}
		
		public abstract bool IsFinished{get;}
		public abstract void run( M4GamePlayClient client );
		
	}
}
