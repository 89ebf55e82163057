/*
 * Switches a configured set of scene objects on or off, either by enabling or disabling every
 * renderer beneath each one or by activating and deactivating the objects themselves.
 */
#region namespaces
using System.Collections.Generic;

using UnityEngine;
#endregion 

namespace Genesis.Presentation
{
    public class ObjectToggle : MonoBehaviour
    {
        #region fields
        /// <summary>
        /// Entries may be null. ToggleEnabled and ToggleVisible skip them.
        /// </summary>
        public List<GameObject> ObjectsToToggle;        
        #endregion

        #region  public methods
        public void ToggleVisible(bool bVisible)
        {
            if (ObjectsToToggle == null)
                return;
            foreach (GameObject oObject in ObjectsToToggle)
            {
                if( null == oObject)
                    continue;
                // Passing true also collects renderers on inactive children, so the whole
                // hierarchy gets the new visibility even where parts are deactivated; the objects'
                // active state is left as it is.
                Renderer[] renderers = oObject.GetComponentsInChildren<Renderer>(true);
                foreach (Renderer renderer in renderers)
                    renderer.enabled = bVisible;
            }
        }

        /// <summary>
        /// Unlike ToggleVisible, this deactivates each object, which also halts the components on
        /// it and its children.
        /// </summary>
        public void ToggleEnabled(bool bEnable)
        {
            if (ObjectsToToggle == null)
                return;

            foreach (GameObject oObject in ObjectsToToggle)
            {
                if( null == oObject)
                    continue;
                oObject.SetActive(bEnable);
            }
        }
        #endregion
    }
}
