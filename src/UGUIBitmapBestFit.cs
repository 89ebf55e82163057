using UnityEngine;


//text의 폰트사이즈를 폰트에셋크기에 맞게 조절해준다.
//사이즈 조절을 위해 text, Retacttransform이 필수이다.
public class UGUIBitmapBestFit : MonoBehaviour
{
	[SerializeField]
	private int minSize;
	[SerializeField]
	private int maxSize;

	private UnityEngine.UI.Text targetText;
	
	/// <summary>
	/// A snapshot of the size, rect width and text width, taken in Start. rectWidth is never
	/// refreshed, so later layout changes to the rect are not seen.
	/// </summary>
	private int currentFontSize;
	private float rectWidth;
	private float currentTextwidth;

	void Awake()
	{
		targetText = GetComponent<UnityEngine.UI.Text>();	
	}

	void Start()
	{
		if(targetText== null)
		{
			return;
		}

		RectTransform rectTransform = GetComponent<RectTransform>();
		if(rectTransform==null)
		{
			return;
		}

		currentFontSize = targetText.fontSize;
		rectWidth = rectTransform.rect.width;
		currentTextwidth = targetText.preferredWidth;
	}

	/// <summary>
	/// Steps the size down until the text fits, or up until it would overflow. It does nothing
	/// while the preferred width matches the last measurement.
	/// </summary>
	public void SetFontSize()
	{
		if(targetText== null)
		{
			return;
		}

		float preferredWidth = targetText.preferredWidth;
		// Exact float comparison, so any change in the text's measured width triggers a new fit.
		if(currentTextwidth==preferredWidth)
		{
			return;
		}

		//rect width보다 text preferredWidth값이 크다 즉 text가 짤린다.(폰트 사이즈를 한칸씩 줄여준다.)
		if(preferredWidth > rectWidth)
		{
			//현재 폰트 사이즈에서 비트맵의 최소 폰트사이즈만큼 --감소 시킨다.
			for (int i = currentFontSize; i >= minSize; i--)
			{
				targetText.fontSize = i;
				preferredWidth = targetText.preferredWidth;

				//폰트 크기를 줄여 잘린텍스트를 rect width만큼에 맞게 보여줄 수 있다.
				if (preferredWidth < rectWidth)
				{
					currentFontSize = targetText.fontSize;
					currentTextwidth = targetText.preferredWidth;
					break;
				}	
			}		
		}
		else //rectwidth가 text preferredwidth 보다 크다.
		{
			//커질 필요가 없다.
			if(currentFontSize==maxSize)
			{
				return;
			}

			//한칸씩 폰트사이즈를 키워준다.
			for(int i=currentFontSize;i<=maxSize;i++)
			{
				targetText.fontSize = i;
				preferredWidth = targetText.preferredWidth;

				//커진 폰트 사이즈에서 text가 rectwidth보다 커지면 한칸 줄여준다.
				if(preferredWidth > rectWidth)
				{
					targetText.fontSize--;
					currentFontSize = targetText.fontSize;
					currentTextwidth = targetText.preferredWidth;
					break;
				}
			}

		}
		

	}

}
