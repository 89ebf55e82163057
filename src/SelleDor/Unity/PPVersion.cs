/*
 * Holds fixed version and release strings as static read-only fields.
 */
using UnityEngine;


namespace SelleDor.Unity
{
	public class PPVersion
	{
		public static readonly string VERSION = "1.8";

		public static readonly string RELEASE_DATE = "160824";
	}
}
