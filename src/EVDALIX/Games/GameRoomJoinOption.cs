/*
 * Copies the room join priority chosen in the inspector, observer by default, into the
 * GameDataInfo singleton on Awake.
 */
using UnityEngine;


namespace EVDALIX.Games
{
    public class GameRoomJoinOption : MonoBehaviour
    {
        public enum Prority
        {
            ByObserver	= 0,
            ByPlayer	= 1,
        }
        [SerializeField] Prority roomJoinOption = Prority.ByObserver;

        void Awake()
        {
            Singleton<GameDataInfo>.Instance.RoomJoinOption = roomJoinOption;
        }
    }
}
