/*
 * Holds one free spin's data: the board and paying lines of the unrotated grid and of three
 * rotations. SetRoateWin sums each stage's payline prizes into RoateWin, where index 0 is the
 * first payline and indices 1 to 3 are the three rotations. The slot machine reads these by stage,
 * using 4 - rotationsCount as the index.
 */
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0
{
    public class GOGSpinSummary:StandardSpinSummary
    {
        #region Public Field
        public long TotalRoundWin;
        public Reel[] BaselineSpin;
        public PaylineData[] FirstPayline;
        public Reel[] FirstRotationConfiguration;
        public PaylineData[] FirstRotationPayline;
        public Reel[] SecondRotationConfiguration;
        public PaylineData[] SecondRotationPayline;
        public Reel[] ThirdRotationConfiguration;
        public PaylineData[] ThirdRotationPayline;
        public long[] RoateWin;

        #endregion
        #region Public Method
        public GOGSpinSummary()
        { }

        public void SetRoateWin()
        {
            RoateWin = new long[4];
            RoateWin[0]=GetRoateWin(FirstPayline);
            RoateWin[1] = GetRoateWin(FirstRotationPayline);
            RoateWin[2] = GetRoateWin(SecondRotationPayline);
            RoateWin[3] = GetRoateWin(ThirdRotationPayline);

        }
        #endregion

        #region Private Method

        /// <summary>
        /// Null or empty paylines give 0; prizes of 5 and 20 give 25.
        /// </summary>
        private long GetRoateWin(PaylineData[] payline)
        {
            if (payline == null || payline.Length<=0)
            {
                return 0;
            }

            long totalWon=0;
            for (int i = 0; i < payline.Length; i++)
            {
                totalWon += payline[i].Prize;
            }
            return totalWon;
        }
        #endregion
    }
}
