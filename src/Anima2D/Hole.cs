/*
 * A serializable holder for a single 2D point, set by the constructor.
 */
using UnityEngine;

namespace Anima2D
{
    [System.Serializable] 
    public class Hole
    {
        public Vector2 vertex = Vector2.zero;
        
        public Hole(Vector2 vertex)
        {
            this.vertex = vertex;
        }
    }
}
