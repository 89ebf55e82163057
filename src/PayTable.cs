using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using EVDALIX.Games;

public class PayTable : MonoBehaviour {

	[SerializeField] Transform 		pageRoot;					// 페이 페이지들이 하위 층에 위치할 곳 
	[SerializeField] Transform 		pagePointRoot;				// 페이지 간격을 위치 시킬 레이아웃 
	[SerializeField] Button 		leftPage;					// 페이지 왼쪽 화살표 
	[SerializeField] Button 		rightPage;					// 페이지 오른ㅉ 화살표 
	[SerializeField] GameObject 	pagePoint;					// 페이지 표시자 마커 
	[SerializeField] GameObject 	selectPoint;				// 현재 가리키고 있는 각 표시자 
	[SerializeField] GameObject 	ignolTouch;					// 터치 입력을 무시하기 위한 레이어 
	[Header("[Link the GameMain]")]
	[Space(5)]
	[SerializeField] GameMain	 	gameMain;

	[Header("[Link the Pages]")]
	[Space(5)]
	[SerializeField] GameObject[] 	pagePrefabs;				// 페이지 프리팹들 
									
	public  System.Action 			ActionClosePopup;			// 팝업 창 수동으로 닫는 액션 


	Image[] 			pagePoints;
	int 				selectPage = 0;
	
	GameObject[] 		pageList;
	List<PayTableWinLine> 	payTableWinLine = new List<PayTableWinLine>();

	void OnEnable()
	{
		// Subscribes only while enabled, so closing through the action does nothing when the popup
		// is hidden.
		ActionClosePopup += OnClickClose;
	}
	void OnDisable()
	{
		ActionClosePopup -= OnClickClose;
	}


	/// <summary>
	/// 페이 테이블 UI 설정
	/// </summary>
	public void SetupUI()
	{
		if( gameMain != null )
			ignolTouch.transform.localPosition = gameMain.GameMenu.transform.localPosition;

		
		// Builds one page and one marker dot per prefab. Calling this again adds duplicates to the
		// win-line list.
		int count = pagePrefabs.Length;
		pageList = new GameObject[ count ];
		pagePoints = new Image[ count ];

		for( int i = 0; i < count; i++)
		{
			pageList[i] = Instantiate( pagePrefabs[i] ) as GameObject;
			pageList[i].transform.SetParent( pageRoot );

			PayTableWinLine winLine = pageList[i].GetComponent<PayTableWinLine>();
			if( winLine != null )
				payTableWinLine.Add( winLine );
			

			GameObject point = Instantiate( pagePoint ) as GameObject;
			point.transform.SetParent( pagePointRoot );
			point.transform.localScale = Vector3.one;
			pagePoints[i] = point.GetComponent<Image>();

			// Only the selected page starts active, and the select marker is parented under its
			// dot.
			if( i == selectPage )
			{
				EVDALIX.Tools.CommonTools.SetActive( pageList[i], true );

				selectPoint.transform.SetParent( pagePoints[i].transform );
				selectPoint.transform.localScale = Vector3.one;
				selectPoint.transform.localPosition = Vector3.zero;
			}
			else
			{
				EVDALIX.Tools.CommonTools.SetActive( pageList[i], false );
			}
		}

		// The left button always starts disabled. This matches a start on the first page.
		leftPage.interactable = false;
		if( pageList.Length > 1 )
		{
			rightPage.interactable = true;
		} else {
			rightPage.interactable = false;
		}
	}

	/// <summary>
	/// Must run after SetupUI, because only then are the win-line pages collected.
	/// </summary>
	public void SetupLineRule( int[][] lineRuleList, int rowCount, int reelCount )
	{
		for( int i = 0; i < payTableWinLine.Count; i++)
		{
			payTableWinLine[i].SetupUI( lineRuleList, rowCount, reelCount );
		}
	}

	/// <summary>
	/// 페이지 이동 처리 
	/// </summary>
	/// <param name="movePoint">Move point.</param>
	/// 
	public void MovePage( int movePoint )
	{
		if( pageList.Length < 2 )
			return;

		// The target page is clamped to the first and last page. A move that does not change the
		// page returns early.
		int result = selectPage + movePoint;
		if( result < 0 )
		{
			result = 0;
		} 
		else if( result >= pageList.Length )
		{
			result = pageList.Length - 1;
		}
		if( result == selectPage )
			return;

		pageList[selectPage].SetActive( false );

		selectPage = result;
		pageList[selectPage].SetActive( true );

		selectPoint.transform.SetParent( pagePoints[selectPage].transform );
		selectPoint.transform.localPosition = Vector3.zero;

		if( selectPage == 0 ) // 첫 번째 페이지인 경우 
		{
			leftPage.interactable = false;
			rightPage.interactable = true;
		} 
		else if ( selectPage == pageList.Length-1 )  // 마지막 페이지인 경우 
		{
			leftPage.interactable = true;
			rightPage.interactable = false;
		} 
		else // 가운데 페이지인 경우 
		{
			leftPage.interactable = true;
			rightPage.interactable = true;
		}
	}
	
	
	/// <summary>
	/// 수동으로 창 닫을 때 처리 
	/// </summary>
	public void OnClickClose()
	{
		// Hides the whole popup object.
		EVDALIX.Tools.CommonTools.SetActive( this, false );
	}
}
