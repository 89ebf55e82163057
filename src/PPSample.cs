using UnityEngine;
using SelleDor.Unity;

/// <summary>
/// Loads the shared Header, Footer and Android scenes when it starts.
/// </summary>
public class PPSample : MonoBehaviour {

    void Start()
    {
        SceneUtil.Load("Header");
        SceneUtil.Load("Footer");
        SceneUtil.Load("Android");        
    }

    // Update is called once per frame
    void Update () {
	
	}
}
