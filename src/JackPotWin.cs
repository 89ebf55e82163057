/*
 * A LinkedEventBase that adds no behavior; its Start and Update are empty.
 */
using UnityEngine;

public class JackPotWin : LinkedEventBase
{
    void Start()
    {
        
    }
    
    void Update()
    {
        
    }
}
