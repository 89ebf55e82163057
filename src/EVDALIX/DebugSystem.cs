/*
 * A sealed BaseSystem singleton whose Initialize override does nothing when called.
 */
using UnityEngine;

namespace EVDALIX
{
	public sealed class DebugSystem : BaseSystem<DebugSystem>
	{
		#region Methods

		//
		// Methods

		/// <summary>
		/// Raises the instance enable event.
		/// </summary>
		public override void Initialize()
		{
		
		}

		#endregion
	}
}
