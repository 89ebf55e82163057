/*
 * Stands in for the native plugin outside Android by reading launch parameters from the query part
 * of Environment.Instance.OpenURL. Parameters are separated by & and split on =.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using EVDALIX.DataPool;
using UnityEngine;

namespace EVDALIX.Tools
{
	public class PluginToolsEditor : SingletonMonoBehaviour<PluginToolsEditor>
	{
		/// <summary>
		/// For a URL ending "?a=1&amp;b", key "a" gives "1" and key "b" gives "". A pair like
		/// "a=1=2" is skipped, and a missing key or missing "?" also gives "".
		/// </summary>
		public string GetExecParam(string key)
		{
			var url = GetOpenURL();
			var answers = url.Split('?');
			if (answers.Length <= 1)
			{
				return string.Empty;
			}

			var options = answers[1].Split('&');
			for (var i = 0; i < options.Length; ++i)
			{
				var data = options[i].Split('=');
				if (data.Length == 0)
				{
					continue;
				}

				if (data[0] == key)
				{
					if (data.Length == 1)
					{
						return string.Empty;
					}
					else if(data.Length == 2)
					{
						return data[1];
					}
				}
			}

			return string.Empty;
		}

		public string GetOpenURL()
		{
			return Environment.Instance.OpenURL;
		}
	}
}
