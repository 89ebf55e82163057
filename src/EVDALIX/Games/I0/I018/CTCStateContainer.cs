using System;
using System.Collections.Generic;
using Genesis.M4.BusinessLogic.Artifacts;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0.I018
{
	/// <summary>
	/// Class used to represent the backend type containing all of the message data
	/// <see cref="Genesis.M4.BusinessLogic.Artifacts.StateContainer"/>
	/// </summary>
	public class CTCStateContainer : StateContainer
	{
		/// <summary>
		/// Keyed state strings from the backend message, deserialized by field name.
		/// </summary>
		public Dictionary<String, String> StateData;
		public SpinRequest               SpinRequest;
		public CTCStateContainer()
		{
		}
	}
}
