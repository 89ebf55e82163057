/*
 * Empty component: its Start and Update do nothing.
 */
using UnityEngine;

public class SymbolReplace : MonoBehaviour
{
	void Start () 
    {
	    
	}

	void Update ()
	{
	    
	}
}
