/*
 * Drives the free-spin dialogs and, on a free-spin award, builds the bonus intro from the wilds
 * that landed. Callers report each wild through setWilds into three parallel lists before
 * ShowDialogMessage runs. setAnim_Icon then sorts them into five buckets by name, picks a
 * free-spin count and a win-type key, places bonus icons in slot order and queues intro
 * animations. One second later moveSymbolCD plays the first animation. The result and retrigger
 * dialogs hide every icon and close after three seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace EVDALIX.Games.I0
{
	public class SPWSlotDialogMessage : SlotDialogMessage
	{
        [SerializeField]SPWBonusIntro BonusAnim;
        /// <summary>
        /// setAnim_Icon fills these slots one after another from index 0, one per collected wild,
        /// so the array needs at least as many entries as wilds reported in a round.
        /// </summary>
        [SerializeField]SPWBonusIcon[] BonusIcon;
        int key;
        /// <summary>
        /// resultWilds, posX and posY are parallel: index i in all three describes one wild.
        /// </summary>
        List<string> resultWilds = new List<string>();
        List<int> posX = new List<int>();
        List<int> posY = new List<int>();
        /// <summary>
        /// Overwritten on each award from the ExtraFG count; 10 is kept only when no wild was
        /// reported.
        /// </summary>
        int countFreeSpin = 10;
        /// <summary>
        /// Bucket order, as countWild assigns it: 0 Normal, 1 Double, 2 Triple, 3 ExtraFG, 4
        /// Expanding.
        /// </summary>
        wildValue[] wilds = new wildValue[5];
		
        /// <summary>
        /// The constructor seeds each list with a (0, 0) entry, so the Clear calls are needed to
        /// leave every bucket with count 0 and no positions; otherwise index 0 would hold a wild
        /// that never landed.
        /// </summary>
        private void reWilds()
        {
            for (int i = 0; i < wilds.Length; i++) {
                wilds[i] = new wildValue(0, 0, 0);
                wilds[i].count = 0;
                wilds[i].posX.Clear();
                wilds[i].posY.Clear();
            }
        }

        /// <summary>
        /// Appends without checking for duplicates; the order of calls sets the order in which
        /// icons are placed.
        /// </summary>
        public void setWilds(string wildName, int reel, int id){
            resultWilds.Add(wildName);
            posX.Add(reel);
            posY.Add(id);
        }
        private class wildValue
        {            
            public int count;
            public List<int> posX;
            public List<int> posY;

            public wildValue(int c, int x, int y)
            {
                // The fields are always null at this point, so both lists are always created here.
                if (posX == null)
                    posX = new List<int>();
                if (posY == null)
                    posY = new List<int>();
                count = c;
                posX.Add(x);
                posY.Add(y);
            }
        }
        /// <summary>
        /// Runs only when wilds were reported. Free spins: two or more ExtraFG give 20, exactly one
        /// gives 15, none gives 10.
        /// </summary>
        private void setAnim_Icon(){
            reWilds();
            int j = 0;
            countWild();
            if (resultWilds.Count > 0) {
                if (wilds[3].count > 1)
                {
                    countFreeSpin = 20;
                }
                else if (wilds[3].count == 1)
                {
                    countFreeSpin = 15;
                }
                else
                {
                    countFreeSpin = 10;
                }
//*** type win **********************************************
			    if(wilds[0].count == 3){	            // 3N
				    // The first matching test wins. key is never reset, so a combination that
				    // matches no branch keeps the previous round's key. Example: Normal 2 and
				    // ExtraFG 1 fail the tests for keys 0, 1 and 2, then meet key 3 because 2 + 1
				    // = 3 and ExtraFG > 0.
				    key = 0;
			    }
			    else if((wilds[1].count + wilds[2].count) > 1){
				    // Two or more Double/Triple wilds in any mix give key 1, whatever else landed.
				    key = 1;
			    }
                else if((wilds[1].count + wilds[2].count) == 1 && wilds[3].count == 1 && wilds[4].count == 1){
				    key = 2;
			    }
			    else if((wilds[0].count + wilds[3].count) == 3 && wilds[3].count > 0){ // 2N+FREE
				    key = 3;
			    }
			    else if((wilds[0].count + wilds[4].count) == 3 && wilds[4].count > 0){ //2N+EX
				    key = 4;
			    }
			    else if(wilds[1].count == 1 && wilds[0].count == 2){ //1R+2N
				    key = 5;
			    }
			    else if(wilds[2].count == 1 && wilds[0].count == 2){ //1H+2N
				    key = 6;
			    }
			    else if(wilds[0].count == 0){
				    // Any case reaching here has at most one Double or Triple. Example: Double 1
				    // and ExtraFG 2 make 1 + 0 + 2 = 3, giving key 7.
				    if((wilds[1].count + wilds[2].count + wilds[3].count) == 3){
					    key = 7;
				    }
				    else if((wilds[1].count + wilds[2].count + wilds[4].count) == 3){
					    key = 8;
				    }
				    else if((wilds[3].count + wilds[4].count) == 3){
					    key = 9;
				    }
			    }else if(wilds[0].count == 1){
				    if((wilds[1].count + wilds[2].count) == 1 && wilds[3].count == 1){
					    key = 7;
				    }
				    else if((wilds[1].count + wilds[2].count) == 1 && wilds[4].count == 1){
					    key = 8;
				    }
				    else if(wilds[3].count == 1 && wilds[4].count == 1){
					    key = 9;
				    }
			    }
			    // START ICON // ANIM
			    int countH_R = wilds[1].count + wilds[2].count;
			    // With two or more Double/Triple wilds, Triple ≥ 2 plays anim 1 and places only
			    // Triple icons. Otherwise Double ≥ 2 plays anim 2 and places only Double icons.
			    // Otherwise exactly one of each plays anim 3 and places both. The last setIcon
			    // argument here is 2*j+1 (1, 3, 5… by slot).
			    if(countH_R > 1){
                    if (wilds[2].count > 1)
                    {
                        BonusAnim.addAnim(1);
                        for (int i = 0; i < wilds[2].count; i++)
                        {
                            BonusIcon[j].setIcon(2, wilds[2].posX[i], wilds[2].posY[i], 2 * j + 1);
                            j++;
                        }
                    }
                    else if (wilds[1].count > 1)
                    {
                        BonusAnim.addAnim(2);
                        for (int i = 0; i < wilds[1].count; i++)
                        {
                            BonusIcon[j].setIcon(1, wilds[1].posX[i], wilds[1].posY[i], 2 * j + 1);
                            j++;
                        }
                    }
                    else
                    {
                        BonusAnim.addAnim(3);
                        for (int i = 0; i < wilds[2].count; i++)
                        {
                            BonusIcon[j].setIcon(2, wilds[2].posX[i], wilds[2].posY[i], 2 * j + 1);
                            j++;
                        }
                        for (int i = 0; i < wilds[1].count; i++)
                        {
                            BonusIcon[j].setIcon(1, wilds[1].posX[i], wilds[1].posY[i], 2 * j + 1);
                            j++;
                        }
                    }
                    // Normal, ExtraFG and Expanding are placed after the Double/Triple icons,
                    // continuing the same slot counter j.
                    if (wilds[0].count > 0) {
                        BonusAnim.addAnim(0);
                        for (int i = 0; i < wilds[0].count; i++) {
                            BonusIcon[j].setIcon(0, wilds[0].posX[i], wilds[0].posY[i], 0);
                            j++;
                        }
                    }
                    if (wilds[3].count > 0) {
                        // ExtraFG uses anim 7 for two or more and anim 6 for one, matching the
                        // 20/15 free-spin split above.
                        if (wilds[3].count > 1) {
                            BonusAnim.addAnim(7);
                        }
                        else {
                            BonusAnim.addAnim(6);
                        }
                        for (int i = 0; i < wilds[3].count; i++) {
                            BonusIcon[j].setIcon(3, wilds[3].posX[i], wilds[3].posY[i], 2);
                            j++;
                        }
                    }
                    if (wilds[4].count > 0) {
                        BonusAnim.addAnim(8);
                        for (int i = 0; i < wilds[4].count; i++) {
                            BonusIcon[j].setIcon(4, wilds[4].posX[i], wilds[4].posY[i], 4);
                            j++;
                        }
                    }

			    }else{
                    // Without a Double/Triple pair, buckets are placed in the order Normal,
                    // ExtraFG, Expanding, Double, Triple. Each has its own anim id and a fixed
                    // last setIcon argument.
                    if (wilds[0].count > 0) {
                        BonusAnim.addAnim(0);
                        for (int i = 0; i < wilds[0].count; i++) {
                            BonusIcon[j].setIcon(0, wilds[0].posX[i], wilds[0].posY[i], 0);
                            j++;
                        }
                    }
                    if (wilds[3].count > 0) {
                        if (wilds[3].count > 1) {
                            BonusAnim.addAnim(7);
                        }
                        else {
                            BonusAnim.addAnim(6);
                        }
                        for (int i = 0; i < wilds[3].count; i++) {
                            BonusIcon[j].setIcon(3, wilds[3].posX[i], wilds[3].posY[i], 2);
                            j++;
                        }
                    }
                    if (wilds[4].count > 0) {
                        BonusAnim.addAnim(8);
                        for (int i = 0; i < wilds[4].count; i++) {
                            BonusIcon[j].setIcon(4, wilds[4].posX[i], wilds[4].posY[i], 4);
                            j++;
                        }
                    }
                    if (wilds[1].count > 0) {
                        BonusAnim.addAnim(4);
                        for (int i = 0; i < wilds[1].count; i++) {
                            BonusIcon[j].setIcon(1, wilds[1].posX[i], wilds[1].posY[i], 1);
                            j++;
                        }
                    }
                    if (wilds[2].count > 0) {
                        BonusAnim.addAnim(5);
                        for (int i = 0; i < wilds[2].count; i++) {
                            BonusIcon[j].setIcon(2, wilds[2].posX[i], wilds[2].posY[i], 3);
                            j++;
                        }
                    }
			    }
                // Clears the inputs so the next round's setWilds calls start from empty lists; the
                // buckets themselves are rebuilt by reWilds.
                resultWilds.Clear();
                posX.Clear();
                posY.Clear();
                // key and countFreeSpin are read when the coroutine resumes, not now.
                StartCoroutine(moveSymbolCD());
            }
        }

        /// <summary>
        /// Substring tests are checked in bucket order, so a name containing two keywords goes to
        /// the earlier bucket. A name matching none is skipped, but i still advances, which keeps
        /// the positions aligned with resultWilds.
        /// </summary>
        private void countWild()
        {
            int i = 0;
            foreach (string wildName in resultWilds){

                if (wildName.Contains("Normal"))
                {
                    wilds[0].posX.Add(posX[i]);
                    wilds[0].posY.Add(posY[i]);
                    wilds[0].count += 1;
                }
                else if (wildName.Contains("Double"))
                {
                    wilds[1].posX.Add(posX[i]);
                    wilds[1].posY.Add(posY[i]);
                    wilds[1].count += 1;
                }
                else if (wildName.Contains("Triple"))
                {
                    wilds[2].posX.Add(posX[i]);
                    wilds[2].posY.Add(posY[i]);
                    wilds[2].count += 1;
                }
                else if (wildName.Contains("ExtraFG"))
                {
                    wilds[3].posX.Add(posX[i]);
                    wilds[3].posY.Add(posY[i]);
                    wilds[3].count += 1;
                }
                else if(wildName.Contains("Expanding"))
                {
                    wilds[4].posX.Add(posX[i]);
                    wilds[4].posY.Add(posY[i]);
                    wilds[4].count += 1;
                }
                i++;    
            }
        }
//*****************************************************************
		public override void ShowDialogMessage(E_DialogStatus staus, string addtionalInfo)
		{
			// Stored before the switch because the label setters and enter read these fields.
			strAddtionalInfo = addtionalInfo;		
			
			eCurrentStatus = staus;
			switch (staus)
			{			            
			case E_DialogStatus.GetFreeSpinNotify:
				{				 
					bIsTransitionOk = false;
					SetFreeSpinNotifyLabels();					
					FreeSpinNotifiy.SetActive(true);
                    // StartCoroutine runs enter up to its first yield straight away, so
                    // TransitionCallback fires before setAnim_Icon places the icons.
                    StartCoroutine("enter");
                    setAnim_Icon();
				}
				break;
			case E_DialogStatus.FreeSpinResultNotify:	
				{
					bIsTransitionOk = false;
					SetFreeSpinResultNotifyLabels();
					FreeSpinWinNotify.SetActive(true);
                    // Hides the bonus icons left over from the award intro before the result
                    // dialog shows.
                    closeIcon();
                    StartCoroutine("enter");
				}
				break;
			case E_DialogStatus.FreeSpinRetriggerNotify:	
				{
					bIsTransitionOk = true;				
					FreeSpinWinNotify.SetActive(true);
					// Alpha is forced to 1 because this path skips enter; Invoke closes the dialog
					// by name after three seconds.
					UIPanel Panel = FreeSpinWinNotify.GetComponent<UIPanel>();
					if(Panel != null)
						Panel.alpha = 1.0f;
				    SetFreeSpinRetriggerNotifyLabels();           
                    closeIcon();
                    Invoke("CloseDialogMessage", 3.0f);		
					
				}
				break;
			}
		}

        /// <summary>
        /// Branches on eCurrentStatus, so the status must be set before the coroutine starts. The
        /// award dialog starts the transition after 0.08 s and stays open; other statuses wait 3 s
        /// and then close.
        /// </summary>
        public IEnumerator enter()
        {
            bIsTransitionOk = true;
            if (eCurrentStatus == E_DialogStatus.GetFreeSpinNotify)
            {
                TransitionCallback();
                yield return new WaitForSeconds(0.08f);
                StartCoroutine("OnTransitionAnimateStart");
            }
            else
            {
                yield return new WaitForSeconds(3.0f);
                TransitionCallback();
                exit();
            }
        }

        private void exit()
        {
            CloseDialogMessage();
        }

        private void closeIcon()
        {
            for (int i = 0; i < BonusIcon.Length; i++) {
                BonusIcon[i].endFG();
            }
        }

		/// <summary>
		/// Yields a single frame and does nothing else.
		/// </summary>
		override protected IEnumerator OnTransitionAnimateStart()
		{
			yield return 0;            
		}

        /// <summary>
        /// Public closing hook with the same effect as exit.
        /// </summary>
        public void animationFinish()
        {
            exit();
        }

        IEnumerator moveSymbolCD()
        {
            // The one-second delay holds the intro animation back after the dialog appears.
            yield return new WaitForSeconds(1f);
            BonusAnim.playFirstAnim(key, countFreeSpin);
        }
    }
}
