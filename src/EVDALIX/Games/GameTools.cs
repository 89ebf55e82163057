/*
 * Converts room identifiers to and from text and builds machine serials from a game value and a
 * category. RoomPrefix and RoomID are written as space-separated integers and parsed back. A
 * serial such as "A007" names the scene "MACHINE-A007", and MachineToGSSN and MachineToCategory
 * read it back. Unrecognised input gives zeros, an empty string or NGSSN_MAX in most cases.
 */
using UnityEngine;
using EVDALIX.ELTATEC;
using EVDALIX.DataPool;

namespace EVDALIX.Games
{
    public static class GameTools
    {
        #region // methods
        #region // convert
        // RoomPrefix
        public static string RoomPrefixToString(this RoomPrefix roomPrefix) { return string.Format("{0} {1}", roomPrefix.SSN, roomPrefix.Category); }

        public static RoomPrefix ToRoomPrefix(this string roomString)
        {
            RoomPrefix rr = new RoomPrefix();
            // Splits on single spaces, so "3 7" gives SSN 3 and Category 7, the inverse of
            // RoomPrefixToString; parts after the second are ignored.
            string[] s = roomString.Split(' ');
            try
            {
                rr.SSN = int.Parse(s[0]);
                rr.Category = int.Parse(s[1]);
            }
            catch (System.FormatException)
            {
                // Fields that already parsed are reset too, so "3 x" yields 0 and 0. Only
                // FormatException is handled, so a string with one part or a number too large for
                // int throws.
                rr.SSN = 0;
                rr.Category = 0;
            }

            return rr;
        }

        public static bool RoomPrefixEquals(this RoomPrefix roomPrefix, RoomPrefix comp)
        {
            // A null comp gives false; roomPrefix itself is read without a check.
            if (comp == null) return false;
        
            if (roomPrefix.SSN != comp.SSN) return false;
            if (roomPrefix.Category != comp.Category) return false;

            return true;
        }

        // RoomID
        public static string RoomIDToString(this RoomID roomID) { return string.Format("{0} {1} {2}", roomID.SSN, roomID.Category, roomID.Index); }

        public static RoomID ToRoomID(this string roomString)
        {
            RoomID rr = new RoomID();
            // Same scheme as ToRoomPrefix plus Index: "3 7 2" gives SSN 3, Category 7, Index 2,
            // and any unparsable part resets all three.
            string[] s = roomString.Split(' ');
            try
            {
                rr.SSN = int.Parse(s[0]);
                rr.Category = int.Parse(s[1]);
                rr.Index = int.Parse(s[2]);
            }
            catch (System.FormatException)
            {
                rr.SSN = 0;
                rr.Category = 0;
                rr.Index = 0;
            }

            return rr;
        }

        public static bool RoomIDEquals(this RoomID roomID, RoomID comp)
        {
            if (comp == null) return false;
        
            if (roomID.SSN != comp.SSN) return false;
            if (roomID.Category != comp.Category) return false;
            if (roomID.Index != comp.Index) return false;

            return true;
        }
        #endregion

        #region // Machine
        public static uint MachineToCategory(string serial)
        {
            uint category = 0;
            // Reads the two characters after the game code, so "A007" gives 7; a non-numeric pair
            // leaves 0, and a serial shorter than four characters throws.
            uint.TryParse(serial.Substring(2, 2), out category);
            return category;
        }

        public static string RoomIDToMachine(RoomID roomID)
        {
            return RoomIDToMachine((uint)roomID.SSN, (uint)roomID.Category);
        }
        public static string RoomIDToMachine(uint GSSN, uint category)
        {
            string serial = GSSNToMachine(GSSN);
            // Pads to two digits, so category 7 on the A0 game gives "A007"; a category above 99
            // gives three digits, which MachineToCategory does not read back whole.
            serial += category.ToString("00");
            return serial;
        }

        public static string GameOption(uint GSSN)
        {
            return "SLOT" + GSSNToMachine(GSSN) + "XX";
        }

        public static string GSSNToMachine(uint GSSN){
            // Maps each slot machine value to its two-character code; any other value, the lobby
            // included, yields an empty string.
            switch ((NEMOGameSSN)GSSN)
            {
                case NEMOGameSSN.NGSSN_SLOTMACHINE_A0:
                    return "A0";
                case NEMOGameSSN.NGSSN_SLOTMACHINE_B0:
                    return "B0";
                case NEMOGameSSN.NGSSN_SLOTMACHINE_C0:
                    return "C0";
                case NEMOGameSSN.NGSSN_SLOTMACHINE_D0:
                    return "D0";
                case NEMOGameSSN.NGSSN_SLOTMACHINE_E0:
                    return "E0";
                case NEMOGameSSN.NGSSN_SLOTMACHINE_F0:
                    return "F0";
                case NEMOGameSSN.NGSSN_SLOTMACHINE_G0:
                    return "G0";
                case NEMOGameSSN.NGSSN_SLOTMACHINE_H0:
                    return "H0";
                case NEMOGameSSN.NGSSN_SLOTMACHINE_I0:
                    return "I0";
            }
            return string.Empty;
        }

        public static EVDALIX.ELTATEC.NEMOGameSSN MachineToGSSN(string serial)
        {

            // Only the first two characters are matched, so "A007" maps to the A0 game; an unknown
            // code returns NGSSN_MAX.
            string matcher = serial.Substring(0, 2);
            switch (matcher)
            {
                case "A0":
                    return NEMOGameSSN.NGSSN_SLOTMACHINE_A0;
                case "B0":
                    return NEMOGameSSN.NGSSN_SLOTMACHINE_B0;
                case "C0":
                    return NEMOGameSSN.NGSSN_SLOTMACHINE_C0;
                case "D0":
                    return NEMOGameSSN.NGSSN_SLOTMACHINE_D0;
                case "E0":
                    return NEMOGameSSN.NGSSN_SLOTMACHINE_E0;
                case "F0":
                    return NEMOGameSSN.NGSSN_SLOTMACHINE_F0;
                case "G0":
                    return NEMOGameSSN.NGSSN_SLOTMACHINE_G0;
                case "H0":
                    return NEMOGameSSN.NGSSN_SLOTMACHINE_H0;
                case "I0":
                    return NEMOGameSSN.NGSSN_SLOTMACHINE_I0;
            }
            return NEMOGameSSN.NGSSN_MAX;
        }
        #endregion

        #region // scene
        public static string GameSceneName(EVDALIX.ELTATEC.NEMOGameSSN ssn, uint category)
        {
            return GameSceneName(RoomIDToMachine((uint)ssn, category));
        }
        public static string GameSceneName(string serial)
        {
            return "MACHINE-" + serial;
        }
        #endregion

        #region // evsavo
        public static string EvsavoRoomID(global::ELTATEC.RoomID roomID)
        {
            // Joins the local client's SSN with the room ID converted to long, separated by "|".
            return Singleton<EVDALIX.DataPool.ClientInfo>.Instance.SSN + "|" + ((long)roomID).ToString();
        }
        #endregion
        #endregion
    }

}
