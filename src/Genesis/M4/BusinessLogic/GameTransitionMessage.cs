using System;

namespace Genesis.M4.BusinessLogic
{
     /// <summary>
     /// Carries the name of the game to switch to plus a signature. SignableData is just
     /// GameToPlay, and its signed form is stored in Key through SetSignedData and read back with
     /// GetSignedData.
     /// </summary>
     public class GameTransitionMessage
    {
        public String GameToPlay;
        public String Key;

        public GameTransitionMessage()
        {
        }

        public String SignableData()
        {
            return GameToPlay;
        }

        public void SetSignedData(String signed)
        {
            Key = signed;
        }

        public String GetSignedData()
        {
            return Key;
        }
    }
}
