using UnityEngine;

namespace EVDALIX
{
	/// <summary>
	/// Wraps Unity's PlayerPrefs and appends a per-build postfix to every key, so builds sharing a
	/// device keep separate values.
	/// </summary>
	public static class PlayerPrefs
	{
		static string postfix = null;
		public static string Postfix
		{
			get
			{
				// The postfix is read once, on first use, from the environment's target
				// properties. Setting it later switches every key after that point.
				if( postfix == null )
					postfix = Environment.Instance.TargetProperty.PrefsPostfix;
				return postfix;
			}
			set
			{
				postfix = value;
			}
		}
		
		#region method
		/*****
 * Returns the value corresponding to key in the preference file if it exists.
 */
		public static string GetString( string key )
		{
			return UnityEngine.PlayerPrefs.GetString( key + Postfix );
		}

		/*****
	 * Returns the value corresponding to key in the preference file if it exists.
	 
		 * If it doesn't exist, it will return defaultValue.
		 */
	public static string GetString( string key, string defaultValue )
		{
			return UnityEngine.PlayerPrefs.GetString( key + Postfix, defaultValue );
		}

		/*****
		 * Returns the value corresponding to key in the preference file if it exists.
		 */
		public static int GetInt( string key )
		{
			return UnityEngine.PlayerPrefs.GetInt( key + Postfix );
		}

		/*****
		 * Returns the value corresponding to key in the preference file if it exists.
		 * If it doesn't exist, it will return defaultValue.
		 */
		public static int GetInt( string key, int defaultValue )
		{
			return UnityEngine.PlayerPrefs.GetInt( key + Postfix, defaultValue );
		}

		/*****
		 * Returns the value corresponding to key in the preference file if it exists.
		 */
		public static float GetFloat( string key )
		{
			return UnityEngine.PlayerPrefs.GetFloat( key + Postfix );
		}

		/*****
		 * Returns the value corresponding to key in the preference file if it exists.
		 * If it doesn't exist, it will return defaultValue.
		 */
	public static float GetFloat( string key, float defaultValue )
		{
			return UnityEngine.PlayerPrefs.GetFloat( key + Postfix, defaultValue );
		}

		/*****
		 * Sets the value of the preference identified by key.
		 * You can use PlayerPrefs.GetString to retrieve this value.
		 */
		public static void SetString( string key, string value )
		{
			UnityEngine.PlayerPrefs.SetString( key + Postfix, value );
		}

		/*****
		 * Sets the value of the preference identified by key.
		 * You can use PlayerPrefs.GetInt to retrieve this value.
		 */
		public static void SetInt( string key, int value )
		{
			UnityEngine.PlayerPrefs.SetInt( key + Postfix, value );
		}

		/*****
		 * Sets the value of the preference identified by key.
		 * You can use PlayerPrefs.GetFloat to retrieve this value.
		 */
		public static void SetFloat( string key, float value )
		{
			UnityEngine.PlayerPrefs.SetFloat( key + Postfix, value );
		}

		/*****
		 * Returns true if key exists in the preferences.
		 */
		public static bool HasKey( string key )
		{
			return UnityEngine.PlayerPrefs.HasKey( key + Postfix );
		}

		/*****
		 * Removes any key and value from the preference file.
		 * Be careful, use this only when you really want to reset all your Preferences settings.
		 */
		public static void DeleteAll()
		{
			// The postfix is ignored here, so this clears the values of every build, not just this
			// one.
			UnityEngine.PlayerPrefs.DeleteAll();
		}

		/*****
		 * Removes key and its corresponding value from the preferences.
		 */
		public static void DeleteKey( string key )
		{
			UnityEngine.PlayerPrefs.DeleteKey( key + Postfix );
		}

		/// <summary>
		/// Deletes a key under an explicit postfix, for example one saved by a different build.
		/// </summary>
		public static void DeleteKey( string key, string postfix )
		{
			UnityEngine.PlayerPrefs.DeleteKey( key + postfix );
		}

		/*****
	 * Writes all modified preferences to disk.
	 */
		public static void Save()
		{
			UnityEngine.PlayerPrefs.Save();
		}
		#endregion
	}
}
