using UnityEngine;

namespace Genesis.Presentation.Symbols
{
	/// <summary>
	/// Summary description for MultiMovieSymbol.
	/// </summary>
	public class MultiMovieSymbol : MovieSymbol
	{
        /// <summary>
        /// Skipping the base means no mesh is built, no static texture applied and no audio looked
        /// up.
        /// </summary>
        protected override void Awake()
		{
            //do not call our base
		}

	}
}
