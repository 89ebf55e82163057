/*
 * Turns a spin result into what the slot screen shows, then runs the blinking, money, button and
 * fire-mode presentation that follows. Reel_Reset runs switchData. switchData refreshes the
 * materials, writes each reel's visible symbols into textureData, copies the raw result into
 * resultValue and marks hit rows in lineMadeEffect. About 0.9 seconds later it runs
 * Get_Result_ReelPlay to decide on the anticipation effect. Judge_Result sets the blink timing,
 * starts madeSymbolEffect (which re-schedules itself with Invoke and flips lineMadeEffect values
 * through ViewMadeEffect so symbols alternate between normal and lit textures) and starts the
 * win-money count. Most methods share textureData, materialList, lineMadeEffect and curGameType,
 * and GetPicture picks normal, blurred or fire textures by mode.
 */
using UnityEngine;
using UnityEngine.UI;
using EVDALIX.Tools;

namespace EVDALIX.Games.E0
{
    public partial class SlotMachine : GameMain
    {
        /// <summary>
        /// Shows a bet amount as digit sprites on each wheel. Each wheel has eight digit slots,
        /// named by a power of ten followed by "_chairs", from 10000000 down to 1. The method
        /// clears all eight slots, then writes the digits of curBetMoney times that wheel's
        /// multiplier so the number sits centred among the slots.
        /// </summary>
        protected void setWheelChar()
        {
            long betMoney = 1000;
            int toNum = 10;
            int character = 10;
            int wheelNum = 10000000;
            // One multiplier per wheel index, read as wheelCheckList[i] in the loop below.
            int[] wheelCheckList = { 5, 2, 5, 10 };

            for (int i = 0; i < wheelChairs.Length; i++)
            {
                // wheelNum is reset for each wheel because the clearing loop divides it down to
                // zero.
                wheelNum = 10000000;
                betMoney = curBetMoney * wheelCheckList[i];
                for (int j = 0; j < 8; j++)
                {
                    // Clearing every slot first leaves the slots outside the written number empty.
                    SpriteRenderer sprit = wheelChairs[i].transform.FindChild(wheelNum + "_chairs").GetComponent<SpriteRenderer>();
                    sprit.sprite = null;
                    wheelNum /= character;
                }
                wheelNum = 10000000;
              
                // Leaves toNum at the first power of ten, counting up from its current value, that
                // is greater than betMoney. For example, betMoney 5000 starting from 10 stops at
                // 10000. toNum is not reset per wheel, so later wheels start from whatever the
                // previous wheel's digit loop left.
                for (int j = 0; j < 8; j++)
                {
                    if (betMoney / toNum == 0)
                        break;

                    toNum *= character;
                }



                // Counts the digits of betMoney, then turns the count into a leading offset of (8
                // - digits) / 2 empty slots. For 5000 the count reaches 4 when checkNum is 10000,
                // giving an offset of 2. Because the test is <=, a value of exactly 10 counts as
                // one digit.
                int checkNum = 10;
                int wheelLenght = 0;
                while(true)
                {
                    wheelLenght++;
                    if (betMoney <= checkNum)
                    {
                        wheelLenght = (8 - wheelLenght) / 2;
                        break;
                    }
                    checkNum *= 10;
                }



                // Walks the slots from the highest name down. It skips the first wheelLenght
                // slots, then peels one digit per slot by dividing toNum by ten. For 5000 the
                // slots 10000000 and 1000000 are skipped, and 100000, 10000, 1000 and 100 receive
                // 5, 0, 0, 0. The loop stops once toNum drops below ten.
                while (true)
                {
                    string wheelSpriteName = wheelNum + "_chairs";
                    wheelNum /= character;
                    if (wheelLenght <= 0)
                    {
                        toNum /= character;
                        int wheelLocalNumber = (int)(betMoney / toNum);
                        betMoney = betMoney % toNum;//move in a number;
                        SpriteRenderer sprit = wheelChairs[i].transform.FindChild(wheelSpriteName).GetComponent<SpriteRenderer>();
                        // wheelTextureList is indexed directly by the digit value, 0 to 9.
                        sprit.sprite = wheelTextureList[wheelLocalNumber];
                        if (toNum < character)
                            break;
                    }
                    else
                    {
                        wheelLenght--;
                    }
                }
            }
        }

        //
        //  - Sound
        //
        private void setStartSound()
        {
            // The null check starts the looping reel BGM only once, so repeated spins do not stack
            // sources.
            if (reelNormalBGMSource == null)
            {
                reelNormalBGMSource = SoundSystem.Instance.PlaySoundBGM(reelplayBgm, 0, true, false, false);
            }
        }

        //
        //  - Slot
        //
        private void ResetLineMadeEffect()
        {
            // Clears every highlight mark to -1, the "nothing to blink" value tested as > -1
            // elsewhere. It then repaints all materials from the current textureData so no lit
            // texture from the last spin remains.
            bonusTime = false;
            for (int i = 0; i < lineMadeEffect.Length; i++)
            {
                // Rows are iterated up to reelTotalNum, not up to the length of each inner array.
                for (int j = 0; j < reelTotalNum; j++)
                {
                    lineMadeEffect[i][j] = -1;
                }
            }

            for (int i = 0; i < materialList.Length; i++)
            {
                for (int j = 0; j < materialList[i].Length; j++)
                {
                    materialList[i][j].mainTexture = GetPicture(textureData[i][j]);
                }
            }
        }

        //
        //  - Slot
        //
        private void Get_Result_ReelPlay()
        {
            // Runs by Invoke from switchData. In Normal mode it counts how many reels hold symbol
            // 5 in resultValue, which is stored as [row][reel]. For each reel j it copies rows
            // into curSymbol[j] and stops at the first 5, so curSymbol[j] ends as 5 or as that
            // reel's last row value.
            bonusCount = 0;
            float randomPlayIs = 0;
            if (curGameType == gameType.Normal)
            {
                for (int j = 0; j < reelTotalNum; j++)
                {
                    for (int i = 0; i < reelTotalNum; i++)
                    {
                        curSymbol[j] = resultValue[i][j];
                        if (curSymbol[j] == 5)
                        {
                            bonusCount++;
                            break;
                        }
                    }
                }
                // Three or more bonus reels outside a respin always turn on the effect. With
                // exactly two, the effect fires with thirdReelEffectRate percent chance.
                // Random.Range(0, 100) yields 0 to 99, so a rate of 30 succeeds on 30 of 100
                // values. Below two, the rate is 0 and the test can never pass.
                if (bonusCount >= 3 && respinCheck < 0)
                {
                    reelPlayEffect = 0;
                    isTwingkleOn = true;
                }
                else
                {
                    if (bonusCount >= 2 && respinCheck < 0)
                    {
                        randomPlayIs = thirdReelEffectRate;
                    }
                    else
                    {
                        randomPlayIs = 0;
                    }
                    if (Random.Range(0, 100) < randomPlayIs)
                    {
                        reelPlayEffect = 0;
                        isTwingkleOn = true;
                        // When the first two reels both ended on symbol 5, a further 50% roll sets
                        // reelPlayEffect to -1 instead of 0.
                        if (curSymbol[0] == 5 && curSymbol[1] == 5)
                        {
                            if (Random.Range(0, 100) < 50)
                            {
                                reelPlayEffect = -1;
                                isTwingkleOn = true;
                            }
                        }
                    }
                }
            }
            else if (curGameType == gameType.ReadyRandomFire)
            {
                // A pending random-fire round is promoted to StartRandomFire here, once the result
                // delay has passed.
                curGameType = gameType.StartRandomFire;
            }
        }

        /// <summary>
        /// Returns the bet at index curPoint, or the number of bet steps when getLenght is true. In
        /// that case curPoint is ignored, so callers pass 0.
        /// </summary>
        protected int getBetMoney(int curPoint, bool getLenght = false)
        {
            int moneyValue = 0;
            if (getLenght == false)
            {
                moneyValue = SlotInfo.BettingMoney[curPoint];
            }
            else
            {
                moneyValue = SlotInfo.BettingMoney.Length;
            }
            return moneyValue;
        }

        //
        //	버튼을 비활성화 시킴.
        //
        protected void grayButton(bool setData)
        {
            // While reelPlayCount is 1 or free fire spins remain, the bet buttons are forced gray
            // whatever the caller passes.
            if (reelPlayCount == 1 || fireModeCount > 0)
            {
                setData = true;
            }
            if (setData == true)
            {
                matPlusButton.color = matMaxBatButton.color = matMinusButton.color = new Color(0.5f, 0.5f, 0.5f, 1);
            }
            else
            {
                matPlusButton.color = matMaxBatButton.color = matMinusButton.color = new Color(1, 1, 1, 1);
            }
            // The range check runs after the tint above. At the last bet index only plus is
            // grayed, and at index 0 only minus. If there is a single bet step, both tests hold
            // but only plus is grayed because of the else.
            if (SlotInfo.CurrentBettingIndex >= getBetMoney(0, true) - 1)
            {
                matPlusButton.color = new Color(0.5f, 0.5f, 0.5f, 1);
            }
            else if (SlotInfo.CurrentBettingIndex <= 0)
            {
                matMinusButton.color = new Color(0.5f, 0.5f, 0.5f, 1);
            }
        }

        /// <summary>
        /// Tints plus and minus from the bet index alone. At the top index minus is restored to
        /// white. At index 0 only minus is touched, so plus keeps its current tint.
        /// </summary>
        protected void betButtonGray()
        {
            if (SlotInfo.CurrentBettingIndex >= getBetMoney(0, true) - 1)
            {
                matPlusButton.color = new Color(0.5f, 0.5f, 0.5f, 1);
                matMinusButton.color = new Color(1, 1, 1, 1);
            }
            else if(SlotInfo.CurrentBettingIndex <= 0)
            {
                matMinusButton.color = new Color(0.5f, 0.5f, 0.5f, 1);
            }
            else
            {
                matPlusButton.color = new Color(1, 1, 1, 1);
                matMinusButton.color = new Color(1, 1, 1, 1);
            }
        }

        protected void SetIsReelPlay(bool setData)
        {
            // During fire mode a request to leave the playing state is ignored, so the buttons
            // stay locked until fire mode ends.
            if (fireModeCount > 0)
            {
                if (!setData)
                {
                    return;
                }
            }
            // The work runs only on an actual change, so repeated calls with the same value do not
            // retint anything. The stop button is set to white on both transitions.
            if (isReelPlay != setData)
            {
                grayButton(setData);
                if (setData == true)
                {
                    matSpinButton.color = new Color(0.5f, 0.5f, 0.5f, 1);
                }
                else
                {
                    matSpinButton.color = new Color(1, 1, 1, 1);
                }
                matStopButton.color = new Color(1, 1, 1, 1);
                isReelPlay = setData;
            }
        }

        /// <summary>
        /// Repaints every material from textureData with setNormal true. GetPicture then returns
        /// the plain normal texture even while a fire mode is active.
        /// </summary>
        protected void toNormal()
        {
            for (int i = 0; i < materialList.Length; i++)
            {
                for (int j = 0; j < materialList[i].Length; j++)
                { 
                    materialList[i][j].mainTexture = GetPicture(textureData[i][j], false, false, true);
                }
            }
        }

        private void Reel_Reset()
        {
            switchData();
        }

        /// <summary>
        /// For a respin it rebuilds only the third reel (index 2) from respinData. It checks
        /// whether a Bonus came up, counts symbols found between the first and last entries, and
        /// copies every entry into reelDebug3.
        /// </summary>
        private void Respin_Reel_Reset()
        {
            int i = materialList.Length - 1;
            bool bonusGet = false;
            int bonusNum = 0;
            if (respinCheck > 0)
            {
                bonusGet = false;
                i = 0;
                for (; i < reelDataNum; i++)
                {
                    if ((int)respinData[i] > -1)
                    {
                        if (respinData[i] == symbolList.Bonus)
                        {
                            bonusGet = true;
                        }
                        // Only indices 1 through reelDataNum - 2 add to bonusNum, so the first and
                        // last entries never count.
                        if (i >= 1 && (i < reelDataNum - 1))
                        {
                            bonusNum++;
                        }
                    }
                    reelDebug3[i] = respinData[i];
                }
                i = 0;

                // Fills reel 2 with random filler symbols 0 to 4 before placing the real ones over
                // some slots.
                for (; i < textureData[2].Length; i++)
                {
                    textureData[2][i] = Random.Range(0, 5);
                }
                // With two or more inner symbols, entries 1 and 3 go to the first and last slots.
                // Otherwise entries 0, 2 and 4 go to slots 1, 0 and last.
                if (bonusNum >= 2)
                {
                    textureData[2][0] = (int)reelDebug3[1];
                    textureData[2][materialList[2].Length - 1] = (int)reelDebug3[3];
                }
                else
                {
                    textureData[2][1] = (int)reelDebug3[0];
                    textureData[2][0] = (int)reelDebug3[2];
                    textureData[2][materialList[2].Length - 1] = (int)reelDebug3[4];
                }
                if (!bonusGet)
                {
                    textureData[2][4] = 5;
                }
                // Marks rows whose respin symbol is 5 with value 6, which is the symbol plus one.
                // madeSymbolEffect subtracts one again when it reads these marks.
                for (int j = 0; j < reelTotalNum; j++)
                {
                    int symbol_i = (int)reelDebug3[j + 1];
                    if (symbol_i == 5)
                    {
                        lineMadeEffect[2][j] = symbol_i + 1;
                    }
                }
                // symbolNum[2] limits how many of the two end slots madeSymbolEffectMatch checks
                // on this reel.
                symbolNum[2] = bonusNum;
            }
        }

        //
        //	페이테이블을 출력하기 전 이전 페이테이블을 걷어둠
        //
        private void movePayTable()
        {
            // Starts three pay-table movement coroutines that run at the same time. Each gets its
            // own speed field, target and numeric arguments.
            Coroutine payTableMaxPayMove = StartCoroutine(doMainMovePayTable(payTableMaxPayMoveSpeed, payTableMaxPay, 5.0f, 0f));
            Coroutine payTableLeftUpMove = StartCoroutine(doMovePayTable(payTableLeftUpMoveSpeed, payTableLeftUp, 3.0f, 0.5f, 0));
            Coroutine payTableLeftDownMove = StartCoroutine(doMovePayTable(payTableLeftDownMoveSpeed, payTableLeftDown, 3.0f, 1f, 1));
        }

        //
        //  - Slot
        //
        private void reBaseResult()
        {
            // For each reel i, copies entries 1..reelTotalNum of reelListArray[i] into the local
            // array test. It records the first and second non-negative symbols, clears them, and
            // counts them in code.
            symbolList[] test = new symbolList[reelTotalNum];
            for (int i = 0; i < reelTotalNum; i++)
            {
                int code = 0;
                int number = -1;
                int skipNumber = -1;
                for (int j = 0; j < reelTotalNum; j++)
                {
                    test[j] = (symbolList)reelListArray[i][j + 1];
                }
                for (int j = 0; j < reelTotalNum; j++)
                {
                    if ((int)test[j] > -1)
                    {
                        if (number == -1)
                        {
                            number = (int)test[j];
                        }
                        else if (skipNumber == -1)
                        {
                            skipNumber = (int)test[j];
                        }
                        test[j] = symbolList.None;
                        code++;
                    }
                }
                // One symbol is laid out in the middle slot. Otherwise the first goes to slot 0
                // and the second to slot 2. With no symbols, number and skipNumber stay -1 and are
                // written to slots 0 and 2.
                if (code == 1)
                {
                    test[0] = symbolList.None;
                    test[1] = (symbolList)number;
                    test[2] = symbolList.None;
                }
                else
                {
                    test[0] = (symbolList)number;
                    test[1] = symbolList.None;
                    test[2] = (symbolList)skipNumber;
                }
            }
        }

        //
        //	결과 릴을 재정비 시켜서 textureData에 올림.
        //	Result_Reset에서 default 5x5로 넣어버리기 때문에 이걸 처리할때는 3 3 5 5 9로 해서 처리해야 출력이 편함.
        //
        private void switchData()
        {
            int i = 0;
            // setData holds the two slot indexes that real symbols may occupy: 0 and the last slot
            // of reel 0. Other reels are assumed to have the same length.
            int[] setData = { 0, materialList[i].Length - 1 };

            reBaseResult();

            // ResetLineMadeEffect repaints from textureData before it is overwritten below, so the
            // previous spin's symbols are redrawn once.
            ResetLineMadeEffect();

            for (int j = 0; j < materialList.Length; j++)
            {
                for (int k = 0; k < materialList[j].Length; k++)
                { // textureData의 question에 5~9의 값이 하나라도 있으면 Get_Result_ReelPlay에서 오류남.
                    textureData[j][k] = Random.Range(0, 5);
                }

                for (int k = 0; k < reelTotalNum; k++)
                { // 릴 결과값에 쓰려고 ResultValue에다가도 집어넣음...
                    // Transposes the reel-major reelListArray into resultValue[row][reel],
                    // skipping its element 0.
                    resultValue[k][j] = reelListArray[j][k + 1];
                }
                for (int k = 0; k < reelTotalNum; k++)
                { // 반짝이는 심볼을 넣어줌 textureData로...
                    // Each hit row is placed in an end slot. When the reel has more than one hit
                    // and the row index is above 1, it goes to the last slot; otherwise to slot 0.
                    // For example, hits at rows 0 and 2 land in slot 0 and the last slot, while a
                    // single hit at row 2 lands in slot 0.
                    if (reelListArray[j][k + 1] > -1)
                    {
                        int s = 0;
                        for(int ts = 0; ts < reelTotalNum; ts++)
                        {
                            if (reelListArray[j][ts + 1] > -1)
                            {
                                s++;
                            }
                        }
                        if (s > 1 && k > 1)
                        {
                            s = 1;
                        }
                        else
                        {
                            s = 0;
                        }
                        textureData[j][setData[s]] = reelListArray[j][k + 1];
                    
                        // 0 marks the row as a hit. ViewMadeEffect only flips values above 0, so
                        // this mark alone does not blink.
                        lineMadeEffect[j][k] = 0;
                    }
                }
                // When both the first element of reelListArray[j] and its last element are
                // symbols, they go into slot 1 and the last slot. These two elements lie outside
                // the rows copied above.
                if (reelListArray[j][setData[0]] > -1 && reelListArray[j][reelListArray[j].Length - 1] > -1)
                {
                    textureData[j][setData[0] + 1] = reelListArray[j][0];
                    textureData[j][setData[1]] = reelListArray[j][reelListArray[j].Length - 1];
                }
                // 나머지는 5가 아닌쪽에다가 뿌림. (out of range)
                if (curGameType == gameType.Normal)
                {
                    // Reels 0 to 2 check their reelDebug list for a Bonus. If none is present, or
                    // for any reel past index 2, symbol 5 is placed in slot 2. Every reel then has
                    // light point 2 switched on.
                    bool randomCheck = true;
                    switch (j)
                    {
                        case 0:
                            for (int k = 0; k < reelDataNum; k++)
                            {
                                if (reelDebug1[k] == symbolList.Bonus)
                                {
                                    randomCheck = false;
                                    break;
                                };
                            }
                            break;
                        case 1:
                            for (int k = 0; k < reelDataNum; k++)
                            {
                                if (reelDebug2[k] == symbolList.Bonus)
                                {
                                    randomCheck = false;
                                    break;
                                };
                            }
                            break;
                        case 2:
                            for (int k = 0; k < reelDataNum; k++)
                            {
                                if (reelDebug3[k] == symbolList.Bonus)
                                {
                                    randomCheck = false;
                                    break;
                                };
                            }
                            break;
                        default:
                            {
                                break;
                            }
                    };
                    if (randomCheck)
                    {
                        textureData[j][2] = 5;
                    };
                    reelLightOnOffPoint(j, 2, true);
                }

            }
            // Invoke finds the method by its name string, so renaming Get_Result_ReelPlay would
            // stop this call without a compile error.
            Invoke("Get_Result_ReelPlay", 0.9f); // 반짝임 여부 이펙트는 1초(?)딜레이로 돌아감. 그냥 slowdown이 1초 걸려서 setActive현상이 일어나는것일수도 있을듯...
        }

        /// <summary>
        /// Lights or unlights every shown symbol that matches the pay data for playSide. The lit
        /// texture index is the symbol plus materialList[0].Length, so a matchData already in the
        /// lit range is shifted back first.
        /// </summary>
        protected void madeSybolEffectMatch(int playSide, bool onOff, bool isAllPlay = false)
        {
            float tempTwingcleTime = twingcleTime;
            int i = 0;

            int[] setData = { 0, materialList[i].Length - 1 };

            int matchData = matchPayData[playSide];
            if (matchData >= materialList[0].Length)
            {
                matchData -= materialList[0].Length;
            }

            for (int k = 0; k < reelTotalNum; k++)
            {
                // Only the first symbolNum[k] end slots are checked, and setData has two entries,
                // so symbolNum values above 2 would step past it.
                for (int j = 0; j < symbolNum[k]; j++)
                {
                    // curSymbol[0] is reused as scratch here and is overwritten for every slot
                    // checked.
                    curSymbol[0] = textureData[k][setData[j]];
                    if (curSymbol[0] == matchData)
                    {
                        int temp = curSymbol[0];
                        if (onOff == true)
                        {
                            temp = curSymbol[0] + materialList[0].Length;
                        }
                        materialList[k][setData[j]].mainTexture = GetPicture(temp);
                    }
                }
            }
        }

        /// <summary>
        /// One tick of the highlight loop; each tick schedules the next with Invoke. While paused,
        /// it only re-schedules itself after twingcleTime. curTwingcle counts toggles within a set.
        /// inSetCount is twice the table's blink count because each blink is an on tick and an off
        /// tick. curTurn counts sets up to SetCount.
        /// </summary>
        private void madeSymbolEffect()
        {
            if (gamePause == true)
            {
                Invoke("madeSymbolEffect", twingcleTime);
            }
            else
            {
                float tempTwingcleTime = twingcleTime;
                if (curTwingcle >= inSetCount)
                {
                    tempTwingcleTime = setDelay;
                    // A finished set that is not the last waits setDelay and starts the next set.
                    if (curTurn < SetCount - 1)
                    {
                        curTwingcle = 0;
                        curTurn++;
                    }
                    else
                    {
                        // After the last set, the loop goes on unless the action is EndMadeLine or
                        // Triple7MadeLine. When reelPlayCount is 1 it stops at once, before the
                        // phase change below.
                        if (curReelAction != reelAction.EndMadeLine && curReelAction != reelAction.Triple7MadeLine)
                        {
                            curTurn = 0;
                            curTwingcle = 0;
                            if (reelPlayCount == 1)
                            {
                                return;
                            }
                            Invoke("madeSymbolEffect", setDelay);
                        }
                        // Phase order is NormalMadeLine, or Match, then EachMadeLine. EachMadeLine
                        // steps lineMadeCount through payLine, one line per full round. It then
                        // moves to BonusMadeLine if bonusTime is set, or to EndMadeLine.
                        if (curReelAction == reelAction.NormalMadeLine || curGameType == gameType.Match)
                        {
                            curReelAction = reelAction.EachMadeLine;
                            // The timing table is read at the action's integer value and the two
                            // following entries: blink time, blinks per set and set count.
                            twingcleTime = normalResultDirectData[(int)curReelAction];
                            inSetCount = (int)normalResultDirectData[(int)curReelAction + 1] * 2;
                            SetCount = (int)normalResultDirectData[(int)curReelAction + 2];
                        }
                        else if (curReelAction == reelAction.EachMadeLine)
                        {
                            if (lineMadeCount < payLine.Length)
                            {
                                lineMadeCount++;
                            }
                            else
                            {
                                lineMadeCount = 0;
                                if (bonusTime)
                                {
                                    curReelAction = reelAction.BonusMadeLine;
                                }
                                else
                                {
                                    curReelAction = reelAction.EndMadeLine;
                                }
                            }
                        }
                        else if (curReelAction == reelAction.BonusMadeLine)
                        {
                            curReelAction = reelAction.EndMadeLine;
                            bonusTime = false;
                        }
                        // Phase changes return without toggling anything this tick. The Invoke
                        // above, if it ran, carries the loop on.
                        return;
                    }
                }
                else
                {
                    curTwingcle++;
                }
                // 라인보너스에 쓰이는 코드. 오른쪽 배당판에서 아이콘 이펙트 켜지는거...
                if (curReelAction == reelAction.EachMadeLine)
                {
                    if (lineMadeCount < payLine.Length)
                    {
                        // Skips paylines whose payLineCheck is -1 until it finds a winning one,
                        // then toggles that line's hit cells on every reel. lineMadeCount is not
                        // advanced after a find, so the same line keeps blinking until its rounds
                        // end.
                        while (true)
                        {
                            if (payLineCheck[lineMadeCount] > -1)
                            {
                                for (int j = 0; j < reelTotalNum; j++)
                                {
                                    if (lineMadeEffect[j][payLine[lineMadeCount][j]] > -1 && viewIcon[lineMadeCount][j] > -1)
                                    {
                                        int testValue = lineMadeEffect[j][payLine[lineMadeCount][j]] - 1;
                                        // A payline row maps to an end slot: rows 0 and 1 keep
                                        // their index and row 2 becomes 1, the last slot in
                                        // setData.
                                        int showEffect = payLine[lineMadeCount][j];
                                        if (showEffect == 2)
                                            showEffect = 1;
                                        // selectSymbol -1 or lower shows every symbol. Otherwise
                                        // only cells whose stored symbol, or that symbol minus 6,
                                        // equals selectSymbol are toggled.
                                        if (testValue == selectSymbol || testValue - 6 == selectSymbol || selectSymbol <= -1)
                                            ViewMadeEffect(j, payLine[lineMadeCount][j], testValue, showEffect, true);
                                    }
                                }
                                break;
                            }
                            else
                            {
                                lineMadeCount++;
                                if (lineMadeCount >= payLine.Length)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (curReelAction != reelAction.BonusMadeLine)
                {
                    // Outside EachMadeLine and BonusMadeLine every marked cell blinks. The lookup
                    // is lineMadeEffect[k][j], so k is the reel and j the row.
                    for (int j = 0; j < lineMadeEffect.Length; j++)
                    {
                        for (int k = 0; k < lineMadeEffect[j].Length; k++)
                        {
                            if (lineMadeEffect[k][j] > -1)
                            {
                                int testValue = lineMadeEffect[k][j] - 1;
                                // Row to slot: row 0 uses slot 0, row 2 uses slot 1. Row 1 uses
                                // slot 0 when row 0 of that reel is empty, and slot 1 otherwise.
                                // For example, hits at rows 1 and 2 both use slot 1, while hits at
                                // rows 0 and 1 use slots 0 and 1.
                                int showEffect = j;
                                if (j > 0)
                                {
                                    if (j == 1)
                                    {
                                        if (lineMadeEffect[k][j - 1] < 0)
                                        {
                                            showEffect = 0;
                                        }
                                        else
                                        {
                                            showEffect = 1;
                                        }
                                    }
                                    else if (j == 2)
                                    {
                                        showEffect = 1;
                                    }
                                }
                                if (testValue == selectSymbol || testValue - 6 == selectSymbol || selectSymbol <= -1)
                                    ViewMadeEffect(k, j, testValue, showEffect, true);
                            }
                        }
                    }
                }


                base.Invoke("madeSymbolEffect", tempTwingcleTime); // 이게 반짝이는 효과 켜주는 함수
            }
        }

        //
        //  - Slot
        //
        protected void ResetViewEffect(int i, int j, int curPoint, int setStartPoint)
        {
            // Returns a lit mark to its base value by subtracting materialList[0].Length once it
            // is above that length. Then it draws curPoint into the chosen end slot, unless the
            // reel holds a single symbol and slot 1 was requested.
            int check = 0;
            int[] setData = { check, materialList[check].Length - 1 };

            if (lineMadeEffect[i][j] > materialList[check].Length)
            {
                lineMadeEffect[i][j] -= materialList[check].Length;
            }

            int curTemp = curPoint;
            if (curTemp > -1)
            {

                int startPoint = setStartPoint;
                if (symbolNum[i] != 1 || startPoint != 1)
                {
                    materialList[i][setData[startPoint]].mainTexture = GetPicture(curTemp);
                }
            }
        }

        //
        //  - Slot
        //
        private void ViewMadeEffect(int i, int j, int curPoint, int setStartPoint, bool lineMadeLocal = false)
        {
            // Draws curPoint in an end slot and flips the stored mark so the next tick reads the
            // other state. With L = materialList[0].Length, a mark of 3 draws texture 2 and
            // becomes 3 + L. The next tick draws 2 + L, the lit version, and the mark returns to
            // 3.
            int check = 0;
            int[] setData = { check, materialList[check].Length - 1 };

            // In Match mode the flipped value is viewIcon, read as [row][reel]. A value of exactly
            // L or more counts as lit and is reduced.
            if (curGameType == gameType.Match)
            {
                if (viewIcon[j][i] > -1)
                {
                    if (viewIcon[j][i] >= materialList[check].Length)
                    {
                        viewIcon[j][i] -= materialList[check].Length;
                    }
                    else
                    {
                        viewIcon[j][i] += materialList[check].Length;
                    }
                }
                int curTemp = curPoint;
                if (curTemp > -1)
                {
                    int startPoint = setStartPoint;
                    if (symbolNum[i] != 1 || startPoint != 1)
                    {
                        materialList[i][setData[startPoint]].mainTexture = GetPicture(curTemp);
                    }
                }
            }
            else
            {
                // Only marks above 0 flip, so rows marked 0 by switchData never change. A mark
                // exactly equal to L counts as unlit and has L added.
                if (lineMadeEffect[i][j] > 0)
                {
                    if (lineMadeEffect[i][j] > materialList[check].Length)
                    {
                        lineMadeEffect[i][j] -= materialList[check].Length;
                    }
                    else
                    {
                        lineMadeEffect[i][j] += materialList[check].Length;
                    }
                }
                int curTemp = curPoint;
                if (curTemp > -1)
                {
                    int startPoint = setStartPoint;
                    // A reel with a single symbol always draws in slot 0, matching where
                    // switchData placed it.
                    if (symbolNum[i] == 1)
                        startPoint = 0;
                    materialList[i][setData[startPoint]].mainTexture = GetPicture(curTemp);

                }
            }
        }

        //
        //  - Slot
        //
        private Texture GetPicture(int Data, bool GetBlur = false, bool GetFire = false, bool setNormal = false)
        {
            // Data indexes the chosen texture list directly. Non-blurred textures switch to the
            // fire set in Fire, RandomFire or Match mode, or when GetFire is set. Blurred ones
            // switch only by mode. setNormal keeps the normal set in either case.
            Texture fillTexture;
            if (GetBlur == false)
            {
                fillTexture = reelTextureList[Data];
                if (curGameType == gameType.Fire || curGameType == gameType.RandomFire || curGameType == gameType.Match || GetFire)
                {
                    if (!setNormal)
                    {
                        fillTexture = fireModeReelTextureList[Data];
                    }
                }
            }
            else
            {
                fillTexture = reelBlurTextureList[Data];
                if (curGameType == gameType.Fire || curGameType == gameType.RandomFire || curGameType == gameType.Match)
                {
                    if (!setNormal)
                    {
                        fillTexture = fireModeBlurReelTextureList[Data];
                    }
                }
            }
            return fillTexture;
        }

        //
        //  - Slot
        //
        private void Result_Reset()
        {
            // A respin keeps the previous result values, because only part of the reels is
            // redrawn.
            if (curGameType == gameType.Respin)
            {

                return;
            }
            for (int i = 0; i < resultValue.Length; i++)
            {
                for (int j = 0; j < resultValue[i].Length; j++)
                {
                    // Fills every cell with reelTextureList.Length, one past the last texture
                    // index, so no real symbol value matches a cleared cell.
                    resultValue[i][j] = reelTextureList.Length;
                }

            }
        }

        //
        // Actually, this method passed to invoke. so, if i delete this, invoke function will not work fine;
        //
        protected void reelStartDelay() // throw spin 연출이 끝나고 실행됨
        {
            // Update schedules this by name 0.5 seconds after a long spin press starts auto play.
            Start_Reel_Play(false);
        }

        protected override void Update()
        {
            base.Update();
            // While the win effect is showing or the game is paused, all input, lever handling,
            // banner scrolling and debug hooks below are skipped.
            if (winEffect.gameObject.activeSelf == true || gamePause == true)
            {
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                Check_Mouse_LButton_Down();
            }
            if (Input.GetMouseButtonUp(0))
            {
                Check_Mouse_LButton_Up();
            }
            if (isSpinClick == true)
            {
                // Holding spin for two seconds enters auto play when none is running. It swaps
                // button 0 for button 5 and starts the reels after 0.5 seconds. Because
                // reelPlayCount is already 1, grayButton forces the gray tint despite its false
                // argument.
                if ((Time.time - isSpinClickTime) >= 2.0f)
                {
                    StartCoroutine(UseTween(2, 0, buttonList[0], 0.0f, 0.01f, new Vector3(0, 0, -0.01f), LeanTweenType.notUsed));
                    isSpinClick = false;
                    if (reelPlayCount == 0)
                    {
                        reelPlayCount = 1;
                        buttonList[5].SetActive(true);
                        buttonList[0].SetActive(false);
                        grayButton(false);
                        Invoke("reelStartDelay", 0.5f);
                    }
                }
            }
            if (leverDrag == true)
            {
                // Dragging the mouse down raises the angle at 0.2 degrees per pixel. A 100-pixel
                // drag adds 20 degrees. The angle is clamped between leverXrot and 330, and
                // reaching 330 sets useLever.
                dragRadian = (leverLoc - Input.mousePosition.y) * 0.2f;
                float tempRot = leverXrot + dragRadian;

                if (tempRot <= leverXrot)
                {
                    tempRot = leverXrot;
                }
                else if (tempRot >= 330)
                {
                    useLever = true;
                    tempRot = 330;
                }

                // The lever only rotates once the drag passes 5 degrees, which is 25 pixels, so
                // small jitters do not move it.
                if (Mathf.Abs(dragRadian) > 5)
                {
                    lever.transform.localEulerAngles = new Vector3(tempRot, lever.transform.localEulerAngles.y, lever.transform.localEulerAngles.z);
                }
            }

            // These debug flags run their action once and then clear themselves.
            if (wheelDebugFlag == true)
            {
                setWheelValue();
                wheelDebugFlag = false;
            }

            if (onlySlowSpinInPlay == true)
            {
                Coroutine wheelPlayer = StartCoroutine(wheelPlay(0));
                onlySlowSpinInPlay = false;
            }
            // Scrolls the jackpot banner at 1/25 texture widths per second and wraps at 0.5, so
            // one cycle takes 12.5 seconds.
            moveLong += Time.smoothDeltaTime / 25;
            if (moveLong > 0.5f)
            {
                moveLong -= 0.5f;
            }
            jackPotMessagemat.mainTextureOffset = new Vector2(moveLong, 0);

            if (debugmoneybool == true)
            {
                setBigWinState = debugmoney;
                StartCoroutine(normalWinMoneyCount(0, false, 2000000, false, false));
                debugmoneybool = false;
            }
        }

        //
        //  - Slot
        //
        protected void Judge_Result(bool isRespin = false, bool bonusMode = false)
        {
            // Reads the result, resets the symbol filter to all symbols and restarts the blink
            // counters. It then picks the blink timing for Match, Triple 7 or normal results.
            Get_Result(isRespin);
            selectSymbol = -1;
            curTwingcle = 0;
            curTurn = 0;
            if (curGameType == gameType.Match)
            {
                curReelAction = reelAction.NormalMadeLine;
                twingcleTime = 0.2f;
                // Match uses fixed timing of 0.2 seconds per toggle and three toggles in a single
                // set. Its blinking is not started here.
                inSetCount = 3;
                SetCount = 1;
            }
            else if (triple7Time == false)
            {
                curReelAction = reelAction.NormalMadeLine;
                twingcleTime = normalResultDirectData[(int)curReelAction];
                inSetCount = (int)normalResultDirectData[(int)curReelAction + 1] * 2;
                SetCount = (int)normalResultDirectData[(int)curReelAction + 2];
            }
            else
            {
                curReelAction = reelAction.Triple7MadeLine;
                twingcleTime = triple7ResultDirectData[0];
                inSetCount = (int)triple7ResultDirectData[1] * 2;
                SetCount = (int)triple7ResultDirectData[2];
            }
            if (curGameType != gameType.Match)
                madeSymbolEffect();


            // --- 이벤트 릴을 체크하고 free spin이 있으면 파이어모드에 들어감


            int curMoney = 0;

            if (curGameType == gameType.Match)
            {
                // In Match the win is the single curMultiple entry at freeSpinCountFromServer -
                // fireModeCount. For example, 10 and 10 give index 0. Fire sums the
                // eventReelMultiData row at that same index, and the other modes sum all of
                // curMultiple.
                curMoney = curMultiple[freeSpinCountFromServer - fireModeCount];
            }
            else if (curGameType == gameType.Fire)
            {
                for (int i = 0; i < eventReelMultiData[freeSpinCountFromServer - fireModeCount].Length; i++)
                {
                    curMoney += eventReelMultiData[freeSpinCountFromServer - fireModeCount][i];
                }
            }
            else if (curGameType == gameType.RandomFire)
            {
                for (int i = 0; i < curMultiple.Length; i++)
                {
                    curMoney += curMultiple[i];
                }
            }
            else
            {
                for (int i = 0; i < curMultiple.Length; i++)
                {
                    curMoney += curMultiple[i];
                }
            }


            if (curMoney > 0)
            {
                // A running money-count coroutine is stopped before a new one starts, so two
                // counts never write the label at once. A zero win sets the label directly.
                if (inGameMoneyCount_ != null)
                {
                    StopCoroutine(inGameMoneyCount_);
                }

                inGameMoneyCount_ = StartCoroutine(inGameMoneyCount(0.0f, curMoney));
            }
            else
            {
                setGetMoney(curMoney);
            }

            // 파이어 머니체킹 
            if (curGameType == gameType.Fire || curGameType == gameType.Match)
            {
                // A total at or below -1 is treated as unset and starts again from 0 before this
                // spin's win is added.
                if (totalFireModeMoney <= -1)
                {
                    totalFireModeMoney = 0;
                }
                totalFireModeMoney += curMoney;
            }

            // Auto play continues only outside fire rounds, or on their last spin, in Normal or
            // Respin mode.
            if (fireModeCount <= 1)
            {
                if (curGameType == gameType.Normal || curGameType == gameType.Respin)
                {
                    if (reelPlayCount == 1)
                    {
                        invoke_continuePlay(0f);
                    }
                }
            }
        }

        //
        //  - Slot
        //
        protected void setGetMoney(long moneyValue)
        {
            // The label shrinks as the formatted text grows: scale is 0.04 × (1 - length ×
            // debugmoneyboolValue). For example, 9 characters with a value of 0.05 give 0.04 ×
            // 0.55 = 0.022.
            float curLabelSize = 0.04f;
            string text = CommonTools.MoneyFormat(moneyValue);
            float setWidth = 1 - (text.Length * debugmoneyboolValue);
            getMoney.transform.localScale = new Vector3(curLabelSize * setWidth, curLabelSize * setWidth, getMoney.transform.localScale.z);
            getMoney.text = text;
        }

        //
        //  - Slot
        //
        protected void invoke_continuePlay(float continueReelDelay)
        {
            // The next spin waits the given delay plus winDelay when totalMul is above 0,
            // otherwise plus loseDelay.
            float waitingTime = loseDelay;
            if (totalMul > 0)
            {
                waitingTime = winDelay;
            }
            Invoke("Continue_Reel_Play", continueReelDelay + waitingTime);
        }

        //
        //	불나방(?) 파티클 빨리 빼주기. 숫자하나 먹을때마다 20개파티클 카운팅해서 한번에 그게 다 줄어드는건 X, 너무 오래지속되면(불나방모두 획득했는데 1 2.5 86 123 파티클이 줄어드는 현상이 생김) 강제로 조절함.
        // 
        protected void SetFirePaticle()
        {
            // Winds the fire particles down every 0.1 seconds. The upper particles drop by 1 each
            // call, stopping at 0. In RandomFire the bottom particles drop by 4 each call, with no
            // floor.
            int bottomFirePaticle = 0;
            for (int i = 0; i < fireParticle.Length; i++)
            {
                if (fireParticle[i].maxParticles > 0)
                {
                    fireParticle[i].maxParticles--;
                }
            }
            // The loop runs until the tracked count reaches 0. That count is fireParticle[0]
            // normally, so 20 calls take about 2 seconds. In RandomFire it is
            // fireBottomParticle[0], so 120 takes 30 calls.
            bottomFirePaticle = fireParticle[0].maxParticles;
            if (curGameType == gameType.RandomFire)
            {
                for (int i = 0; i < fireBottomParticle.Length; i++)
                {
                    fireBottomParticle[i].maxParticles -= 4;
                }
                bottomFirePaticle = fireBottomParticle[0].maxParticles;
            }
            if (bottomFirePaticle > 0)
            {
                Invoke("SetFirePaticle", 0.1f);
            }
            else
            {
                // At the end both counts return to 120 and 20 so the next fire round starts full,
                // and the fire effects are hidden.
                for (int i = 0; i < fireBottomParticle.Length; i++)
                {
                    fireBottomParticle[i].maxParticles = 120;
                }
                for (int i = 0; i < fireParticle.Length; i++)
                {
                    fireParticle[i].maxParticles = 20;
                }
                randomFireModeEffect.SetActive(false);
                if (curGameType == gameType.RandomFire)
                {
                    randomFireBasicEffect.SetActive(false);
                }
            }
        }

        //
        //  - Slot
        //
        protected void SetRandomFireMode(bool flag)
        {
            if (flag)
            {
                // Random fire takes its spin count from randomFireCount only when no fire spins
                // are left.
                if (fireModeCount == 0)
                {
                    if (curGameType == gameType.RandomFire)
                    {
                        fireModeCount = randomFireCount;
                    }
                }

                reelEdgeSpark.SetActive(true);
                for (int i = 0; i < reelTotalNum; i++)
                {
                    for (int j = 0; j < materialList[i].Length; j++)
                    {
                        // All reels switch to blurred textures, in the fire set when the mode
                        // calls for it. The fire effect follows 0.5 seconds later, while the
                        // camera work starts now.
                        materialList[i][j].mainTexture = GetPicture(textureData[i][j], true);
                    }
                }
                Invoke("StartFireEffect", 0.5f);
                isQuake = true;
                Coroutine flame = StartCoroutine(CameraWork());
            }
            else // reset flag
            {
                // 연출들 비활성화 (Fire Effect, Material Color Origine)
                SetFirePaticle();
                reelEdgeSpark.SetActive(flag);
            }
            // fireModeEffect is shown or hidden only for Fire and Match; random fire uses the
            // other effect objects.
            if (curGameType == gameType.Fire || curGameType == gameType.Match)
            {
                fireModeEffect.SetActive(flag);
            }
        }

        //
        //  - Slot
        //
        protected void StartFireEffect()
        {
            // Only the three fire modes turn on the fire effects and play the intro sound.
            // reelAddSpark is hidden in every mode.
            if (curGameType == gameType.Match || curGameType == gameType.RandomFire || curGameType == gameType.Fire)
            {
                randomFireModeEffect.SetActive(true);
                randomFireBasicEffect.SetActive(true);
                AudioSource nowsource = SoundSystem.Instance.PlaySoundEFX(randomfireIntro);
            }
            reelAddSpark.SetActive(false);
        }
    }
}
