/*
 * Stop behaviour that moves a reel's symbols during a cascade slide. Update holds the first
 * SlideColumns symbols at a raised position every frame. FixedUpdate rebuilds the symbol order
 * once SlideColumns is 0, and LateUpdate raises OnSlideComplete while it is 0.
 * Bit8ScrollingReelSet attaches it with the slide data and listens for the event.
 */
using System;
using System.Collections.Generic;
using Genesis.Presentation.Symbols;
using UnityEngine;
using Genesis.Presentation.State.Behaviours;
using Genesis.WinFramework.Logic;
namespace Genesis.Presentation.Reels.Behaviours
{
	public class Bit8SlideBehaviour : StopBehaviour
	{
		public event EventHandler<EventArgs> OnSlideComplete;
		
		uint slideColumns;
		List<string> newSymbolName = new List<string>();
		List< Symbol[]> reelSymbols = new List<Symbol[]>();
		bool slideApplied;
		
		public uint SlideColumns
		{
			set
			{
				this.slideColumns = value;
			}
		}
		
		/// <summary>
		/// New names clear slideApplied, so the next FixedUpdate with zero columns applies them.
		/// </summary>
		public void setSlideSymbols(List<string> newSymbols)
		{
			this.newSymbolName = newSymbols;
			this.slideApplied = false;
		}
		
		public List<string> getSlideSymbol()
		{
			return this.newSymbolName;
		}
		
		
		protected override void Enter( ReelState<Symbol> e )
		{
			base.Enter( e );
			slideApplied = false;
		}
		
		protected override void Update()
		{
			base.Update();
			
			//Record each symbol's starting position.
			Reel thisReel = Owner as Reel;
			Vector3[] vectorOfEachSymbol = new Vector3[thisReel.Symbols.Length];
			
			for(int k = 0; k < vectorOfEachSymbol.Length; k++)
			{
				vectorOfEachSymbol[k].x = 0.0f;
				vectorOfEachSymbol[k].y = thisReel.Symbols[k].SymbolGridHeight/2;
				vectorOfEachSymbol[k].z = 0.0f;
			}
			
			for(int i = 0; i < vectorOfEachSymbol.Length; i++)
			{
				if(i < slideColumns)
				{
					vectorOfEachSymbol[i].y =  thisReel.Symbols[i].SymbolGridHeight/2 - 2 / thisReel.Symbols[i].SymbolGridWidth;
					vectorOfEachSymbol[i].z = 0.0f;
					
					thisReel.Symbols[i].transform.localPosition = vectorOfEachSymbol[i];
				}
			}
		}
		
		protected void LateUpdate()
		{
			// Fires on every frame while slideColumns is 0, so a listener must unsubscribe to hear
			// it only once.
			if(slideColumns == 0)
			{
				if (null != OnSlideComplete)
				{
					OnSlideComplete(this, System.EventArgs.Empty);
				}
			}
		}
		
		protected override void FixedUpdate()
		{
			base.FixedUpdate();
			
			Reel thisReel = Owner as Reel;
			Vector3[] vectorOfEachSymbol = new Vector3[thisReel.Symbols.Length];
			// Runs once per slide because of slideApplied, and the array is cloned first because
			// slots are overwritten in place. The first newSymbolName.Count slots take the last
			// that many symbols, renamed and refreshed, and the rest shift down. With 5 symbols
			// and 2 names, slots 0 and 1 get old symbols 3 and 4, and slots 2 to 4 get old symbols
			// 0 to 2.
			if(slideColumns == 0 && !slideApplied)
			{
				int symbolcount = thisReel.Symbols.Length;
				Symbol[] originalSymbols = (Symbol[])thisReel.Symbols.Clone();
				for(int i = 0; i < vectorOfEachSymbol.Length; i++)
				{
					if(i < newSymbolName.Count)
					{
						thisReel.Symbols[i] = originalSymbols[symbolcount - newSymbolName.Count + i];
						
						thisReel.Symbols[i].ID = i;
						// Each slot is placed i symbol heights below the top, scaled by the
						// symbol's y scale and by 0.997.
						thisReel.Symbols[i].transform.localPosition = i * thisReel.Symbols[i].SymbolGridHeight * thisReel.Symbols[i].transform.localScale.y * -0.997f * Vector3.up;
						
						thisReel.Symbols[i].AssetPath = newSymbolName[i];
						thisReel.Symbols[i].State.ForceChangeState(thisReel.Symbols[i]);
					}else
					{
						thisReel.Symbols[i] = originalSymbols[i-newSymbolName.Count];
						thisReel.Symbols[i].ID = i;
						thisReel.Symbols[i].transform.localPosition = i * thisReel.Symbols[i].SymbolGridHeight * thisReel.Symbols[i].transform.localScale.y * -0.997f * Vector3.up;
					}
				}
				slideApplied = true;
			}
		}
	}
}
