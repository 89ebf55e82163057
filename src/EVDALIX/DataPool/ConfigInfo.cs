/*
 * Stores configuration as string pairs and reports each change through a callback for whole-map
 * assignment, add, update, remove and clear.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EVDALIX.DataPool
{
	public sealed class ConfigInfo : BasePool<ConfigInfo>
	{
		public System.Action<Dictionary<string,string>> ActionAssign;
		public System.Action<string,string> ActionAdd;
		public System.Action<string,string> ActionUpdate;
		public System.Action<string> ActionRemove;
		public System.Action ActionClear;
		
		private Dictionary<string,string> configDatas = new Dictionary<string, string> ();
		
		public ConfigInfo	() {
		}
		
		public Dictionary<string,string> ConfigDatas {
			get {
				return configDatas;
			}
			set {
				configDatas = value;
				if (null != ActionAssign) {
					ActionAssign(configDatas);
				}
			}
		}

		public void	ClearInfo	() {
			configDatas.Clear ();
			
			if (null != ActionClear) {
				ActionClear();
			}
		}
		
		/// <summary>
		/// An existing key is routed to UpdateInfo, so listeners get ActionUpdate instead of
		/// ActionAdd.
		/// </summary>
		public void AddInfo(string k, string v) {
			if (configDatas.ContainsKey (k)) {
				UpdateInfo(k, v);
				return;
			}
			
			configDatas [k] = v;
			
			if (null != ActionAdd) {
				ActionAdd (k, v);
			}
		}

		/// <summary>
		/// Unknown keys are ignored, and no callback fires for them.
		/// </summary>
		public void UpdateInfo(string k, string v) {
			if (configDatas.ContainsKey (k)) {
				configDatas[k] = v;
				
				if (null != ActionUpdate) {
					ActionUpdate (k, v);
				}
			}
		}
		
		public void RemoveInfo(string k) {
			// ActionRemove fires only when the key was actually present.
			if (true == configDatas.Remove (k)) {
				if (null != ActionRemove) {
					ActionRemove (k);
				}
			}
		}
		
		/// <summary>
		/// The key is lowercased before lookup, so only entries stored under lowercase keys can be
		/// found here. A miss returns an empty string.
		/// </summary>
		public string FindInfo(string k) {
			string key = k.ToLower ();
			if (configDatas.ContainsKey (key)) {
				return configDatas [key];
			}
			return string.Empty;
		}
	}
}
