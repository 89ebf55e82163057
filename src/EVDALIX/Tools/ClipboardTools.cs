/*
 * Static helpers that get or set a string by passing each call straight to UniPasteBoard, keeping
 * no state.
 */
using UnityEngine;
namespace EVDALIX.Tools
{
    public class ClipboardTools
    {

        public ClipboardTools()
        {

        }

        public static string GetString()
        {
            return UniPasteBoard.GetClipBoardString();
        }

        public static void SetString(string text)
        {
            UniPasteBoard.SetClipBoardString(text);
        }
    }
}
