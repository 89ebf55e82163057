/*
 * Routes log text to a delegate the host assigns through AppendLog, and reformats JSON text with
 * line breaks and indentation. Each Log, LogWarning and LogError overload checks AppendLog for
 * null first, so messages are dropped silently until a delegate is set.
 */
#region USING

using System;

using SelleDor.Unity;


using UnityEngine;
using UnityEngine.UI;

#endregion USING

namespace SelleDor.Unity
{
	public static class PPUtils
	{
		private static Action<string> appendLog = null;
		public static Action<string> AppendLog
		{	get { return appendLog; }
			set { appendLog = value; }
		}

		//ASSERT
		public static void Assert(bool condition, string msg = "") { return; }
		public static void Assert<T>(T value) where T : class { }

		//LOGGING
		public static void Log(string msg) { if (AppendLog != null) AppendLog(msg); }
		/// <summary>
		/// The JSON is reformatted by ArrangeJSON and placed on the line after msg.
		/// </summary>
		public static void Log(string msg, string jsonString) { if (AppendLog != null) AppendLog(msg + "\n" + ArrangeJSON(jsonString)); }
		public static void LogWarning(string msg) { if (AppendLog != null) AppendLog(msg); }
		public static void LogError(string msg) { if (AppendLog != null) AppendLog(msg); }
		public static void LogError(Exception e) { if (AppendLog != null) AppendLog(e.ToString()); }


		public static string ArrangeJSON(string jsonStr)
		{
			if (string.IsNullOrEmpty(jsonStr))
				return string.Empty;

			string INDENT_STRING = "   ";
			string retStr = string.Empty;
			long indent = 0;
			string val = string.Empty;
			for (int i = 0; i < jsonStr.Length; i++)
			{
				// For input {"a":1} the output is {, a newline, three spaces plus "a":1, a
				// newline, then }.
				val = jsonStr.Substring(i, 1);
				if (val.Equals("{") || val.Equals("["))
				{
					retStr = retStr + val + "\n";
					indent++;
					for (int j = 0; j < indent; j++)
					{
						retStr += INDENT_STRING;
					}
				}
				else if (val.Equals("}") || val.Equals("]"))
				{
					retStr += "\n";
					// An unbalanced closer drives indent below zero, after which these loops add
					// no spaces.
					indent--;
					for (int j = 0; j < indent; j++)
					{
						retStr += INDENT_STRING;
					}

					retStr += val;
				}
				else if (val.Equals(","))
				{
					retStr = retStr + val + "\n";
					for (int j = 0; j < indent; j++)
					{
						retStr += INDENT_STRING;
					}
				}
				else
				{
					retStr += val;
				}
			}

			return retStr;
		}
	}
}
