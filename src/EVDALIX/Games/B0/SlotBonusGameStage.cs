/*
 * Runs a bonus stage that spawns game items as children of this widget, launches them in timed
 * groups and counts the non-trap items that get cut. StartGame builds the items from the
 * serialized group settings, sets the run flag and starts the Fire coroutine, which launches each
 * group in turn. Once every child object is gone, or ten seconds after the last launch, NextStage
 * clears the flag and hands control to the machine's bonus game. Reset deactivates the widget,
 * which also stops a running Fire coroutine in Unity, and clears the count and the items.
 */
using UnityEngine;
using System.Collections;

namespace EVDALIX.Games.B0
{
	[AddComponentMenu("EVDALIX/SLOTS/B0/B000/BonusGame Stage")]
	public class SlotBonusGameStage : EVDALIX.UI.UIBaseWidget
	{
		[SerializeField]
		protected SlotBonusGameItemGroupInfo[] itemGroupInfo;
		[SerializeField]
		protected float[] forceRangeX = new float[2];
		[SerializeField]
		protected float[] forceRangeY = new float[2];
		[SerializeField]
		protected float[] positionRangeX = new float[2];
		[SerializeField]
		protected float[] rotateRange = new float[2];
		[SerializeField]
		protected Vector3 defaultItemScale = new Vector3(1f, 1f, 1f);
		[SerializeField]
		protected float defaultGravity = 0.3f;
		[SerializeField]
		protected GameObject[] prefabGameItem;
		protected bool run = false;
		
		public int StageCut { get; set; }
		
		protected SlotLogic Logic { get { return SlotLogic.Instance; } }
		protected SlotMachine Machine {get { return SlotMachine.Instance as SlotMachine; }}
		protected SlotGRC Server { get { return SlotGRC.Instance; } }
		
		#region UnityEngine
		protected virtual void Update()
		{
			if (run)
			{
				// An empty hierarchy ends the stage early: the pending ten-second NextStage is
				// cancelled so it cannot run a second time, and NextStage clears run so this
				// branch fires only once.
				if(transform.childCount <= 0)
				{
					CancelInvoke("NextStage");
					NextStage();
				}
			}
		}
		#endregion
		public int GetItemCountExceptTrap()
		{
			int count = 0;
			return count;
		}
		protected void ClearBonusGameItem()
		{
			int childCnt = transform.childCount;
			// Destroy is deferred to the end of the frame, so the children stay in place and
			// GetChild indices stay valid for the whole loop.
			for(int childIdx = 0; childIdx < childCnt; ++childIdx)
			{
				Destroy(transform.GetChild(childIdx).gameObject);
			}
		}
		/// <summary>
		/// Returns the launch order for a group's items. With randomTrap, a random slot swaps with
		/// the last one; for length 4 and idx 1 the result is [0,3,2,1], so item 1 is launched
		/// last.
		/// </summary>
		protected int[] CreateGameItemIndexArray(int length, bool randomTrap)
		{
			int[] array = new int[length];
			for(int i = 0; i < length ; ++i)
			{
				array[i] = i;
			}
			if(randomTrap)
			{
				int idx = Random.Range(0,length);
				array[idx] = array[(length - 1)];
				array[(length - 1)] = idx;
			}
            return array;
		}
		protected void CreateBonusGameItem()
		{
			ClearBonusGameItem();
			int groupCnt = itemGroupInfo.Length;
			for(int groupIdx = 0; groupIdx < groupCnt; ++groupIdx)
			{
				SlotBonusGameItemGroupInfo groupInfo = itemGroupInfo[groupIdx];
				SlotBonusGameItemInfo[] itemInfo = groupInfo.itemInfo;
				int itemCnt = itemInfo.Length;
				for(int itemIdx = 0; itemIdx < itemCnt ; ++itemIdx)
				{
					SlotBonusGameItemInfo item = (SlotBonusGameItemInfo)itemInfo[itemIdx];
					// Prefab 0 is reserved for traps; the other items pick from 1 up to Length-1,
					// because the integer Random.Range excludes its upper bound.
					int prefabIndex = item.trap ? 0 : Random.Range(1,this.prefabGameItem.Length);
					item.gameItem = NGUITools.AddChild(base.gameObject, this.prefabGameItem[prefabIndex]);
					SlotBonusGameItem itemInst = item.gameItem.GetComponent<SlotBonusGameItem>();
					// In random mode only x is drawn from positionRangeX, and y and z are zero;
					// otherwise the configured position is used.
					Vector3 position = groupInfo.positionMode == PositionMode.Random
						? new Vector3(Random.Range(positionRangeX[0], positionRangeX[1]),0,0)
						: item.position;
					
					item.position = position;
					// A gravity of zero means unset, and the stage default replaces it.
					if (item.gravity == 0f)
					{
						item.gravity = defaultGravity;
					}
					itemInst.Initialize(gameObject, position, item.rotation, defaultItemScale, item.trap);
					// Stores the updated entry back so that Fire reads this gameItem, position and
					// gravity.
					itemInfo[(itemIdx)] = item;
				}
			}
		}
		
		public void Reset()
		{
			gameObject.SetActive(false);
			run = false;
			StageCut = 0;
			ClearBonusGameItem();
		}
		
		public void StartGame()
		{
			// The object must be active before StartCoroutine, which Unity refuses on an inactive
			// GameObject.
			gameObject.SetActive(true);
			CreateBonusGameItem();
			run = true;
			StartCoroutine(Fire());
		}
		
		protected IEnumerator Fire()
		{
			int groupCnt = itemGroupInfo.Length;
			for(int idx = 0; idx < groupCnt; ++idx)
			{
				SlotBonusGameItemGroupInfo groupInfo = itemGroupInfo[idx];
				SlotBonusGameItemInfo[] itemInfo = groupInfo.itemInfo;
				int[] itemArray = CreateGameItemIndexArray(itemInfo.Length, groupInfo.randomTrap);
				for(int i = 0; i < itemInfo.Length; ++i)
				{
					if(itemInfo.Length > itemArray[i])
					{
						SlotBonusGameItemInfo info = itemInfo[itemArray[i]];
						if (info.gameItem != null)
						{
							SlotBonusGameItem item = info.gameItem.GetComponent<SlotBonusGameItem>();
							if(item != null)
							{	
								if (item.gameObject.activeInHierarchy == false)
								{
									item.gameObject.SetActive(true);
								}
								Vector2 force = groupInfo.randomForce
									? new Vector2(Random.Range(forceRangeX[0], forceRangeX[1]), Random.Range(forceRangeY[0], forceRangeY[1]))
									: info.force;
								if (groupInfo.positionMode == PositionMode.Random)
								{
									// A randomly placed item beyond ±280 local x that would be
									// pushed further outward has its horizontal force flipped so
									// it travels back toward the centre.
									if((info.gameItem.transform.localPosition.x > 280 && force.x > 0) ||
									   (info.gameItem.transform.localPosition.x < -280 && force.x < 0))
									{
										force.x = force.x * -1;
									}
								}
								
								item.Firing(force, Random.Range(rotateRange[0], rotateRange[1]), info.gravity);
								// Only sequential groups wait between items; other fire modes
								// launch all of a group's items in the same frame.
								if (groupInfo.fireMode == FireMode.Sequential)
								{
									float delay = groupInfo.positionMode == PositionMode.Random
										? Random.Range(0.5f, 1.0f)
										: groupInfo.nextFireTime;
									yield return new WaitForSeconds(delay);
								}
							}
						}
					}
				}
				// There is no wait after the last group. A nextGroupTime of -1 means a random 0.5
				// to 1 second pause.
				if(idx + 1 != itemGroupInfo.Length)
				{
					float delay = groupInfo.nextGroupTime == -1f ? Random.Range(0.5f, 1.0f) : groupInfo.nextGroupTime;
					yield return new WaitForSeconds(delay);
				}
			}
			// Fallback end of stage; Update cancels it if all items disappear first.
			Invoke("NextStage",10.0f);
		}
		
		protected void OnItemCut(GameObject cuttingObj)
		{
			SlotBonusGameItem item = cuttingObj.GetComponent<SlotBonusGameItem>();
			if (item.IsTrap == false)
			{
				// Trap cuts are not counted.
				StageCut++;			
			}
		}
		
		protected void NextStage()
		{
			run = false;
			Machine.BonusGame.NextStage();
		}
	}
}
