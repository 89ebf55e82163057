/*
 * Fills jackpot bet labels from scaled bet amounts: one label for the bet without jackpot and
 * three for the jackpot bet choices, whose indices are exposed to callers.
 */
using UnityEngine;
using EVDALIX.Tools;
using UnityEngine.UI;

public class Jackpot : MonoBehaviour {

	[SerializeField] protected long[]	betMoneyList;
	[SerializeField] protected Text[] 	withJackPot;
	[SerializeField] protected Text 	withOutJackPot;

	protected int baseValue;
	protected int withJackPotMin;

	protected int BasicValue1;

	protected int[] selectValue;

	public int jackpotMinValue { get { return withJackPotMin; } }
	public int[] selectValueList {get{ return selectValue; } }
	public int withoutJackPot { get { return baseValue; }}


	public void SetupUI( int[] betMoneyData, int multiply, int betMinValue )
	{
		this.gameObject.SetActive(true);
		
		// betMinValue is treated as one-based; the no-jackpot index sits two below the jackpot
		// minimum and is clamped at 0.
		withJackPotMin = betMinValue - 1;
		baseValue = withJackPotMin - 2;
		if( baseValue < 0 )
			baseValue = 0;
		betMoneyList = new long[ betMoneyData.Length ];
		for( int i = 0; i < betMoneyData.Length; i++)
		{
			betMoneyList[i] = (long)betMoneyData[i] * multiply;
		}

		withOutJackPot.text = CommonTools.MoneyFormat( betMoneyList[baseValue], MoneyCurrency.None , MoneyType.FullMoney , true, false, false, true);

		// The lowest jackpot choice is at least the middle index; e.g. 10 bets with betMinValue 3
		// give indices 5, 7 and 9.
		if( withJackPotMin <= betMoneyList.Length/2 )
			withJackPotMin = betMoneyList.Length/2;

		int[] num = new int[]{ withJackPotMin, withJackPotMin + (betMoneyList.Length-withJackPotMin)/2 , betMoneyList.Length -1};
		selectValue = new int[num.Length];
		for( int i = 0; i < num.Length; i++)
		{
			withJackPot[i].text = CommonTools.MoneyFormat( betMoneyList[num[i]] , MoneyCurrency.None , MoneyType.FullMoney , true, false, false, true);
			selectValue[i] = num[i];
		}
	}
	
	
	public void exitButtonClick()
	{
		this.gameObject.SetActive(false);
	}

}
