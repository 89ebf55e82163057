/*
 * Creates one child line view per win line rule, from startWinline up to but not including
 * endWinline, passing each rule and the grid size to the child's setup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PayTableWinLine : MonoBehaviour {

	[SerializeField] Transform winLineRoot;
	[SerializeField] PayTableWinLineChild winLineChild;
	[SerializeField] int startWinline;
	[SerializeField] int endWinline;


	List<PayTableWinLineChild> winLines = new List<PayTableWinLineChild>();

	public void SetupUI( int[][] lineRuleList, int rowCount, int reelCount )
	{
		// An end of 0 means all rules; out-of-range indices are skipped.
		if( endWinline == 0 )
		{
			startWinline = 0;
			endWinline = lineRuleList.Length;
		}

		for( int i = startWinline; i < endWinline; i++)
		{
			if( i >= lineRuleList.Length ) break;
			if( i < 0 ) continue;

			CreateWinLine( i, lineRuleList[i], rowCount, reelCount );
		}
	}
	private void CreateWinLine( int number, int[] line, int rowCount , int reelCount )
	{
		PayTableWinLineChild child = Instantiate(winLineChild) as PayTableWinLineChild;
		child.SetupUI( number, line, winLineRoot, rowCount, reelCount );
	}
}
