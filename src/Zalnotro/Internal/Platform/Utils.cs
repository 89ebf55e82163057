using UnityEngine;
using Zalnotro.Model;

namespace Zalnotro.Internal.Platform
{
	/// <summary>
	/// Reads the native SDK's model objects into the C# model.
	/// </summary>
	internal static class Utils
	{
		public static ZalnotroError ConvertToZalnotroError(AndroidJavaObject error)
		{
			return new ZalnotroError((ZalnotroError.ErrorCode)error.Call<int>("getCode"), error.Call<string>("getMessage"));
		}

		public static UnitStatus ConvertToUnitStatus(AndroidJavaObject unitStatus)
		{
			return new UnitStatus(unitStatus.Call<string>("getUnitId"), unitStatus.Call<bool>("isAvailable"));
		}
	}
}
