/*
 * Plain data holder that pairs a position and a split number with a target string, all set by the
 * constructor.
 */
using UnityEngine;

public class FGSplitingSymbolsData 
{

    public int iPosition;
    public string strTargetPicX;
    public int iSplitNumber;

    public FGSplitingSymbolsData(int position, string targetPicX, int splitNumber)
    {
        iPosition = position;
        strTargetPicX = targetPicX;
        iSplitNumber = splitNumber;

    }

}
