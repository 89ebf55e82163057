/*
 * Serializable list of textures for texture-based paylines, kept as a plain class so a component
 * can hold and edit it as a field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Genesis.Presentation.Paylines
{
	/*	Unity 5.0.2 required for serialization of component classes
	 *	- http://forum.unity3d.com/threads/writing-custom-inspectors-properties-are-not-rendered-when-the-class-is-not-serializable-crash.274478/
		- https://forum.unity3d.com/threads/2-6-0f1-crash-in-seriailzedfield-if-you-are-class-is-not-serializable.338508/
		- https://forum.unity3d.com/threads/unity-5-crashes-in-editor.308902/
	*/
	[Serializable]
	public class TexturePaylineSettings
	{
		/// <summary>
		/// Textures available for lines; how entries are matched to particular lines is decided by
		/// whoever reads this list.
		/// </summary>
		public List<Texture2D> LineImages;
	}
}
