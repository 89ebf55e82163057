/*
 * Unity example component that checks three Android permissions (camera, phone state, accounts)
 * through the plugin controller singleton and requests whichever ones that check returns, logging
 * the outcome through success and failure callbacks.
 */
using UnityEngine;

using SelleDor.Unity.Example;

namespace SelleDor.Unity.Example
{
    public class PPAndroidExample : PPExampleBase
    {
        static PPEventHandler.OnListener onPermissionsSucc;
        static PPEventHandler.OnListener onPermissionsFail;

        public PPAndroidExample()
        {

        }

        void Start()
        {
        }

        void OnDestory()
        {
        }

        public void GrantPermissions()
        {
            PPUtils.Log("PP::GrantPermissions");
            // The returned array, not the original three, is what gets passed to the grant
            // request.
            Constants.Android.Permission[] permissions = PPPlugController.Instance.HasPermissions(new Constants.Android.Permission[]{
                Constants.Android.Permission.CAMERA,
                Constants.Android.Permission.READ_PHONE_STATE,
                Constants.Android.Permission.GET_ACCOUNTS
            });

            // An empty result means no request is made and neither callback fires.
            if (permissions.Length > 0)
            {
                PPPlugController.Instance.GrantPermissions(permissions, new PPEventHandler((string msg) =>
                {
                    PPUtils.Log("GrantPermissions succ: ", msg);
                },
                (string msg) =>
                {
                    PPUtils.Log("GrantPermissions fail: ", msg);
                })
                              );
            }
        }

    }
}
