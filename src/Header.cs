/*
 * Swaps the content scene: every loaded scene except Header, Footer and the active scene is
 * unloaded, then the requested scene is loaded additively.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SelleDor.Unity;

public class Header : MonoBehaviour {

	public void Load(string sceneName)
	{
		for (int i = 0; i < SceneUtil.Count; i++) 
		{
			var scene = SceneUtil.Get (i);
			if (StringUtil.EqualIgnoreCase ("Header", scene.name)) {
				continue;
			}
			
			if (StringUtil.EqualIgnoreCase ("Footer", scene.name)) {
				continue;
			}

			// Scene names are compared ignoring case.
			if (StringUtil.EqualIgnoreCase (SceneManager.GetActiveScene ().name, scene.name)) {
				continue;
			}
			
			SceneUtil.UnLoad (scene.name);
		}
		
		SceneUtil.Load (sceneName);
	}
}
