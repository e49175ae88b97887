/*
 * Shows race commentary. Each call to ShowRankOnUI advances a counter through six stages, and each
 * stage picks a text from StringData.BroadCastData and a matching voice line from the racing sound
 * object. The choice is partly random and partly driven by flags such as god-horse, double-line or
 * double-odds mode and whether the player's followed horse leads. Every call schedules ClearText
 * after 2.5 seconds, and the sixth stage also schedules the closing message at 4.3 seconds.
 * OnPanelStart must run first, since it finds the label and sound object every other method uses.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Core.Common;
using Game.Core.Data;
using Game.Gamble;
using Game.Core.Gui.Panel;

namespace Game.Gui.Panel
{
    public class PanelBroadcastBoard : PanelBase
    {
        private UILabel _broadcast_text_1;

        /// <summary>
        /// Stage counter. It is only incremented, so each call to ShowRankOnUI plays the next
        /// stage.
        /// </summary>
        private int _broadcastNumber;

        private RacingSoundBase _racingSound;

        /// <summary>
        /// Seconds each broadcast text stays before ClearText empties it.
        /// </summary>
        private float _invokeTime = 2.5f;

        protected override void OnPanelAwake() { }

        protected override void OnPanelStart()
        {
            // The label is found by child name, so a child "Broadcast_text_1" must exist under
            // this panel.
            _broadcast_text_1 = transform.FindChild("Broadcast_text_1").GetComponent<UILabel>();
            _broadcast_text_1.text = string.Empty;
            _racingSound = SingletonBase<DataContainerManager>.Instance.GetRacingSound();
        }

        protected override void OnPanelEnable() { }

        protected override void OnPanelDisable() { }

        protected override void OnPanelUpdate() { }

        protected override void OnPanelDestroy() { }

        public void ShowRankOnUI()
        {
            _broadcastNumber++;

            // Random.Range with ints excludes its upper bound, so Range(1, 3) yields 1 or 2.
            if (_broadcastNumber == 1)
            {
                int i_rand = UnityEngine.Random.Range(1, 3);

                // God-horse mode takes priority. In double-odds mode only the sound plays and the
                // text is left as it was.
                if (StringData.BroadCastData.addGodHorse == 1)
                {
                    _broadcast_text_1.text = StringData.BroadCastData.broadcast_1_3;
                    _racingSound.firstSound_GodHorse();
                }
                else if (SingletonBase<GambleData>.Instance.racingType == GambleData.RacingType.DoubleOdds)
                {
                    _racingSound.firstSound_DoubleOddModSound();
                }
                else if (i_rand == 1)
                {
                    _broadcast_text_1.text = StringData.BroadCastData.broadcast_1_1;
                    _racingSound.firstSound_1(StringData.BroadCastData.firstHorse);
                }
                else if (i_rand == 2)
                {
                    _broadcast_text_1.text = StringData.BroadCastData.broadcast_1_2;
                    _racingSound.firstSound_2(StringData.BroadCastData.firstHorse);
                }
            }//---------------第二次廣播-------------------------------
            else if (_broadcastNumber == 2)
            {
                // Range(1, 4) yields 1 to 3, one per second-stage line; the first two pass the hot
                // horse number or the leading odds to the sound.
                int i_rand = UnityEngine.Random.Range(1, 4);

                if (i_rand == 1)
                {
                    _broadcast_text_1.text = StringData.BroadCastData.broadcast_2_1;
                    _racingSound.SecondSound(0, StringData.BroadCastData.theHotHorseNumber);
                }
                else if (i_rand == 2)
                {
                    _broadcast_text_1.text = StringData.BroadCastData.broadcast_2_2;
                    _racingSound.SecondSound(1, StringData.BroadCastData.theFirstOdds);
                }
                else if (i_rand == 3)
                {
                    _broadcast_text_1.text = StringData.BroadCastData.broadcast_2_3;
                    _racingSound.SecondSound(2);
                }
            }//---------------第三次廣播-------------------------------
            else if (_broadcastNumber == 3)
            {
                int i_rand = UnityEngine.Random.Range(1, 3);
                //顯示在畫面上

                if (i_rand == 2 || StringData.BroadCastData.myfollowHorseFristRank == 1 || StringData.BroadCastData.myfollowHorseNumber == 0)
                {
                    _broadcast_text_1.text = StringData.BroadCastData.broadcast_3_2;
                    _racingSound.Sound3_2_1(StringData.BroadCastData.firstHorse, StringData.BroadCastData.secondHorse);
                }
                else if (i_rand == 1 && StringData.BroadCastData.myfollowHorseFristRank != 1)
                {
                    _broadcast_text_1.text = StringData.BroadCastData.broadcast_3_1;
                    _racingSound.Sound3_1_1(StringData.BroadCastData.myfollowHorseNumber);
                }
            }
            else if (_broadcastNumber == 4)
            {
                int i_rand = UnityEngine.Random.Range(1, 3);

                if (i_rand == 1)
                {
                    _broadcast_text_1.text = StringData.BroadCastData.broadcast_4_1;
                    _racingSound.Sound4(0);
                }
                else if (i_rand == 2)
                {
                    _broadcast_text_1.text = StringData.BroadCastData.broadcast_4_2;
                    _racingSound.Sound4(1);
                }

            }//---------------第五次廣播-------------------------------
            else if (_broadcastNumber == 5)
            {
                int i_rand = UnityEngine.Random.Range(1, 3);

                //顯示在畫面上
                if (i_rand == 1 || StringData.BroadCastData.myfollowHorseFristRank == 1 || StringData.BroadCastData.myfollowHorseNumber == 0)
                {
                    _broadcast_text_1.text = StringData.BroadCastData.broadcast_5_1;
                    _racingSound.Sound5_1_1(StringData.BroadCastData.firstHorse);
                }
                else if (i_rand == 2 && StringData.BroadCastData.myfollowHorseFristRank != 1)
                {
                    _broadcast_text_1.text = StringData.BroadCastData.broadcast_5_2;
                    _racingSound.Sound5_2_1(StringData.BroadCastData.myfollowHorseNumber);
                }
            }
            else if (_broadcastNumber == 6)
            {
                int i_rand = UnityEngine.Random.Range(1, 3);

                // Order of precedence: god horse, then double line, then an odds-based winner line
                // that plays only a sound, then a random generic line.
                if (StringData.BroadCastData.addGodHorse == 1)
                {
                    _broadcast_text_1.text = StringData.BroadCastData.broadcast_6_3;
                    _racingSound.Sound6_GodHorse();
                }
                else if (StringData.BroadCastData.isDoubleLine)
                {
                    _broadcast_text_1.text = StringData.BroadCastData.broadcast_6_4;
                    _racingSound.Sound6_DoubleLine();
                }
                else if (PlayHighestorLowestOddWinnerSound()) { }
                else if (i_rand == 1)
                {
                    _broadcast_text_1.text = StringData.BroadCastData.broadcast_6_1;
                    _racingSound.Sound6_1_1(StringData.BroadCastData.firstHorse);
                }
                else if (i_rand == 2)
                {
                    _broadcast_text_1.text = StringData.BroadCastData.broadcast_6_2;
                    _racingSound.Sound6_2_1(StringData.BroadCastData.firstHorse);
                }

                //歡迎再次光臨----------------------------
                Invoke("Replay", 4.3F);
            }

            // Scheduled on every call, including calls past the sixth stage, which change nothing
            // else.
            Invoke("ClearText", _invokeTime);
        }

        /// <summary>
        /// Sorts horses 1 to 6 by odds and, on about half of the calls, plays a special sound when
        /// the first entry of inGameRank has one of the two highest or two lowest odds. Returns
        /// whether a sound played.
        /// </summary>
        private bool PlayHighestorLowestOddWinnerSound()
        {
            int _oddWinSoundRate = UnityEngine.Random.Range(0, 100);
            int _lotteryResultRank = SingletonBase<GambleData>.Instance.inGameRank[0];
           
            //---------------------Debug--------------------
            string _debugMessage = string.Empty;
            Dictionary<int, float> _Odds = new Dictionary<int, float>();
           
            // Requires odds entries keyed "1" to "6", since the sorted list is later indexed up to
            // position 5.
            for (int i = 1; i <= 6; i++)
            {
                 string _horsenumber = i.ToString();
                float _odd = SingletonBase<GambleData>.Instance.odds[_horsenumber];
                _Odds.Add(i, _odd);
                _debugMessage = string.Format("{0}{1}號馬({2}) , ", _debugMessage, i, _odd);
               
            }

            //---------------------Debug--------------------

            string debugMessage1 = string.Empty;

            List<int> HigtestToLowestOdds = new List<int>();


            // Sorts by repeatedly taking the maximum. With odds 1:2.0, 2:8.5, 3:4.0, 4:1.5,
            // 5:12.0, 6:3.0, the order becomes 5,2,3,6,1,4. On ties, the key the dictionary
            // enumerates first wins.
            while (_Odds.Count != 0)
            {
                float bigOdd = 0;
                int large = 0;
                foreach (int _number in _Odds.Keys)
                {
                    float odd = _Odds[_number];

                    if (odd > bigOdd)
                    {
                        bigOdd = odd;
                        large = _number;
                    }

                }

                HigtestToLowestOdds.Add(large);
                _Odds.Remove(large);
                debugMessage1 = string.Format("{0}{1},", debugMessage1, large);

            }
            // Range(0, 100) gives 0 to 99, so values under 50 skip the special sound on half of
            // the calls; the check comes only after sorting.
            if (_oddWinSoundRate < 50) return false;

            // Positions 0 and 1 hold the two highest odds; positions 4 and 5 hold the two lowest.
            if (_lotteryResultRank == HigtestToLowestOdds[0] || _lotteryResultRank == HigtestToLowestOdds[1])
            {
                _racingSound.HighestOddSound(_lotteryResultRank);
                return true;
            }
            else if (_lotteryResultRank == HigtestToLowestOdds[5] || _lotteryResultRank == HigtestToLowestOdds[4])
            {
                _racingSound.LowestOddWinSound(_lotteryResultRank);
                return true;
            }
            return false;
        }

        private void Replay()
        {
            _broadcast_text_1.text = StringData.BroadCastData.broadcast_End;
            _racingSound.Sound_End();
        }

        /// <summary>
        /// 遊戲開始廣播
        /// </summary>
        public void StartGameBroadCast()
        {
            // Range(0, 2) yields 0 or 1, used both as the index into broadcast_0 and as the
            // matching sound choice.
            int i_rand = UnityEngine.Random.Range(0, 2);
            _broadcast_text_1.text = StringData.BroadCastData.broadcast_0[i_rand];
            _racingSound.StarSound(i_rand);
        }

        private void ClearText()
        {
            _broadcast_text_1.text = string.Empty;
        }
    }
}
