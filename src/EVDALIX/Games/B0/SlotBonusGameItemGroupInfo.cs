/*
 * Serializable settings for a group of bonus-game items: the group's placement mode, fire mode and
 * timing values, plus an array of per-item trap flag, position, rotation, force, gravity and
 * object.
 */
using UnityEngine;

namespace EVDALIX.Games.B0
{
	[System.Serializable]
	public struct SlotBonusGameItemGroupInfo
	{
        public bool						randomTrap;
		public bool						randomForce;
        public PositionMode				positionMode;
        public FireMode					fireMode;
        public float					nextFireTime;     
        public float					nextGroupTime;

        public SlotBonusGameItemInfo[]	itemInfo;
	}

	public enum PositionMode 
	{
		Random,
		Fixed,
	}
	public enum FireMode 
	{
		SameTime,
		Sequential,
	}

	[System.Serializable]
	public struct SlotBonusGameItemInfo
	{
		public bool		trap;
		public Vector3	position;
		public Vector3	rotation;
		public Vector2	force;
		public float	gravity;
		public GameObject gameItem;
	}
}
