/*
 * Packs a machine serial into one KLP category number and unpacks it. The serial's first letter
 * gives the hundreds (A is 1), its second character gives the ten-thousands, and the GameTools
 * category gives the last two digits. For a serial starting "B3" with category 5: 2*100 + 3*10000
 * + 5 = 30205.
 */
using UnityEngine;
using EVDALIX.Games;

namespace EVDALIX.ELTATEC
{
    public class KLPCategory
    {
        public static int MachineToKLPCategory(string serial)
        {
            return (serial[0] - 'A' + 1) * 100 + (serial[1] - '0') * 10000 + ((int)GameTools.MachineToCategory(serial));
        }

        public static int RoomIDToKLPCategory(int gssn, int category)
        {
            return KLPCategory.MachineToKLPCategory(GameTools.RoomIDToMachine((uint)gssn, (uint)category));
        }

        public static int RoomIDToKLPCategory(RoomID roomID)
        {
            return KLPCategory.RoomIDToKLPCategory(roomID.SSN, roomID.Category);
        }

        public static int KLPCategoryToSlotCategory(int klpCategory)
        {
            // Gives the category back only while it is below 100, because the letter's value
            // starts at the hundreds.
            return klpCategory % 100;
        }

        public static NEMOGameSSN KLPCategoryToGSSN(int klpCategory)
        {
            // Reverses the first two characters. 30205 pads to "030205", which gives 3 and 'B', so
            // the serial "B300" is looked up; the category digits are replaced by "00".
            var machineHeader = klpCategory.ToString("000000");
            int int1 = int.Parse(machineHeader.Substring(0,2));
            int int2 = int.Parse(machineHeader.Substring(2,2))+'A'-1;
            var serial = ((char)int2).ToString() + int1.ToString() + "00";
            return GameTools.MachineToGSSN(serial);
        }
    }
}
