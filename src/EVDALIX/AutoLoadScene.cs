/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

namespace EVDALIX
{
	public class AutoLoadScene : MonoBehaviour
	{
	
	}
}
