/*
 * A slot tile that shows one slot's state. It covers the new and hot signs, the lock and
 * maintenance overlays, the level label, effects, animations and panel saturation. Assigning Data
 * refreshes everything straight away.
 */
using UnityEngine;
using System;
using EVDALIX.Tools;
using EVDALIX.DataPool;

namespace EVDALIX.UI.Lobby
{
	public sealed class SlotListViewItem : UIListViewItem
	{
		#region State Data start
		[SerializeField]
		private UIPanel panelBasic;
		[SerializeField]
		private UIPanel panelFeatures;
		[SerializeField]
		private UIPanel panelFeaturesExtra;
		
		[SerializeField]
		private UILabel level;
		[SerializeField]
		private GameObject locked;
		[SerializeField]
		private GameObject maintenance;
		[SerializeField]
		private GameObject signNew;
		[SerializeField]
		private GameObject signHot;
		
		[SerializeField]
		private GameObject[] effects;
		[SerializeField]
		private Animation[] animations;
		
		/// <summary>
		/// Data for this listview item.
		/// </summary>
		private SlotData data;
		#endregion State Data End
		
		#region Properties Start
		public SlotData Data
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
				Refresh();
			}
		}
		#endregion Properties End
		
		/// <summary>
		/// Handles the settings change event.
		/// </summary>
		/// <param name="type">Type.</param>
		private void OnSettings(SettingSystem.SettingTypes type)
		{
			switch (type)
			{
				case SettingSystem.SettingTypes.GPStatus:
					Refresh();
					break;
			}
		}

		/// <summary>
		/// A slot counts as available only when it is marked available and is not locked.
		/// </summary>
		public bool Available()
		{
			return data.Available && !data.Lock;
		}

		/// <summary>
		/// Reads data without a null check, so Data must be assigned before a refresh happens.
		/// Unavailable slots turn their effects off, stop their animations and drop panel
		/// saturation from 1 to 0.1.
		/// </summary>
		public override void Refresh()
		{
			foreach(GameObject effect in this.effects)
			{
				CommonTools.SetActive(effect, this.Available());
			}
			
			CommonTools.SetActive(signNew, this.data.New);
			CommonTools.SetActive(signHot, this.data.Hot);
			CommonTools.SetActive(locked, this.data.Lock);
			// Maintenance is shown when the slot is not available, and the lock overlay when it is
			// locked. A locked slot that is available shows only the lock.
			CommonTools.SetActive(maintenance, !this.data.Available);

			foreach(Animation anim in animations) 
			{
				if(anim != null) 
				{
					if(this.Available()) 
					{
						anim.Play();
						// playAutomatically is set together with play or stop, so an animation
						// keeps that state when its object is enabled again.
						anim.playAutomatically = true;
					} 
					else 
					{
						anim.Stop();
						anim.playAutomatically = false;
					}
				}
			}
			
			if(level != null)
			{
				level.text = data.Level.ToString();
			}
			
			if(panelBasic != null)
			{
				panelBasic.saturation = this.Available() ? 1f : 0.1f;
			}
			
			if(panelFeatures != null)
			{
				panelFeatures.saturation = this.Available() ? 1f : 0.1f;
			}
			if(panelFeaturesExtra != null) 
			{
				panelFeaturesExtra.saturation = this.Available() ? 1f : 0.1f;
			}
		}
	}
}
