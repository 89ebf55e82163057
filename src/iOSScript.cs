using UnityEngine;

using SelleDor.Unity;

/// <summary>
/// Has no behaviour of its own.
/// </summary>
public class iOSScript : MonoBehaviour {
    // Use this for initialization
    void Start () {
    }
    

    // Update is called once per frame
    void Update () {
    
    }
    

}
