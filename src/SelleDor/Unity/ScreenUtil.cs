/*
 * Static wrappers that read the screen orientation set for the app and the physical orientation
 * the device reports.
 */
using UnityEngine;

namespace SelleDor.Unity
{
    public class ScreenUtil : MonoBehaviour
    {
        public static ScreenOrientation getSettedOrientation()
        {
            return Screen.orientation;
        }

        public static DeviceOrientation getCurrentOrientation()
        {
            return Input.deviceOrientation;
        }
    }
}
