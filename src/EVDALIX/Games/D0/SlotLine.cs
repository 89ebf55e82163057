/*
 * Turns a Unity object into a slot pay line that highlights chosen reel cards. SelectCard places a
 * selected copy of a reel card on the line and records both the original and the copy. Activate
 * and Show reveal the line and play named animations, returning the value from
 * CommonTools.PlayAnimation. Reset stops the animation, re-activates the recorded reel cards,
 * destroys the copies, clears both lists and hides the line.
 */
using UnityEngine;
using System.Collections.Generic;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games.D0
{
	/// <summary>
	/// Slot line.
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/D0/D000/Line")]
	public class SlotLine : UIBaseWidget
	{
		/// <summary>
		/// 是否常亮
		/// </summary>
		protected bool keepShown;

		/// <summary>
		/// 结果线上的元素
		/// </summary>
		protected List<SlotCard> reelCards = new List<SlotCard>();

		/// <summary>
		/// 展示的图片卡
		/// </summary>
		protected List<SlotCard> lineCards = new List<SlotCard>();

		/// <summary>
		/// 重置
		/// </summary>
		public void Reset()
		{
			ResetAnimation();
			ResetReelCards();
			ResetLineCards();
			ResetLine();
		}

		/// <summary>
		/// 重置动画
		/// </summary>
		public void ResetAnimation()
		{
			CommonTools.StopAnimation(GetComponent<Animation>());
		}

		/// <summary>
		/// 重置滚轮卡
		/// </summary>
		public void ResetReelCards()
		{
			for (int i = 0; i < reelCards.Count; i++)
			{
				// Reel cards are not owned by the line, so they are only re-activated and
				// forgotten, never destroyed.
				reelCards[i].gameObject.SetActive(true);
			}
			reelCards.Clear();
		}

		/// <summary>
		/// 重置产生线卡
		/// </summary>
		public void ResetLineCards()
		{
			for (int i = 0; i < lineCards.Count; i++)
			{
				// The copies were created as children by SelectCard and belong to this line, so
				// they are destroyed here.
				Destroy(lineCards[i].gameObject);
			}
			lineCards.Clear();
		}

		/// <summary>
		/// 重置线
		/// </summary>
		public void ResetLine()
		{
			keepShown = false;
			CommonTools.SetActive(gameObject, false);
		}

		/// <summary>
		/// 激活
		/// </summary>
		public float Activate()
		{
			CommonTools.SetActive(gameObject, true);

			return PlayAnimation("REELPLAYER.PayLine.Activate");
		}

		/// <summary>
		/// 炫亮显示
		/// </summary>
		/// <param name="keep">是否总是显示</param>
		public float Show(bool keep)
		{
			CommonTools.SetActive(gameObject, true);

			if (keep)
			{
				// With keep true, only the first call plays the keep animation; later calls return
				// 0 until ResetLine clears the flag.
				if (!keepShown)
				{
					keepShown = true;
					return PlayAnimation("REELPLAYER.PayLine.Show.Keep");
				}
			}
			else
			{
				return PlayAnimation("REELPLAYER.PayLine.Show");
			}

			return 0f;
		}

		/// <summary>
		/// 选中卡片
		/// </summary>
		public void SelectCard(SlotCard card)
		{
			CommonTools.SetActive(gameObject, true);

			SlotCard lineCard = NGUITools.AddChild(gameObject, card.gameObject).GetComponent<SlotCard>();
			// The copy takes the reel card's x and y but a z of -1.
			lineCard.transform.position = new Vector3(card.transform.position.x, card.transform.position.y, -1);
			lineCard.Kind = card.Kind;
			lineCard.Select();

			reelCards.Add(card);
			lineCards.Add(lineCard);
		}

		/// <summary>
		/// 播放动画
		/// </summary>
		public float PlayAnimation(string name)
		{
			return CommonTools.PlayAnimation(GetComponent<Animation>(), name, 1f);
		}
	}
}
