/*
 * Holds three movie material slots and a public table mapping movie names to lists of MovieItem
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Genesis.Presentation {
public class MovieManager: MonoBehaviour
{
	public Material OpaqueMovieMaterial;
	public Material TransparentMovieMaterial;
	public Material DualMovieMaterial;
	
	public class MovieItem
	{
	}
	
	public Dictionary<string, List<MovieItem>> m_dictMovies = new Dictionary<string, List<MovieItem>>();
}
}
