/*
 * Fills one row of the offline racing result list from
 * Player.Instance.PlayerOfflineBet.obRacingResultDatas at a given index. It shows the session
 * count and reward, and shows the background on even rows. It also builds up to two bonus texts
 * from the racing mode and the jackpot mode, which SetBounsText joins into one label.
 */
using UnityEngine;
using Game.Gamble;
using System.Collections.Generic;
using Game.Common;
using Game.Play;

public class ObRacingResultSample : MonoBehaviour
{
    //成交场数  
    [SerializeField]
    UILabel _labelSession;
    //加码金额
    [SerializeField]
    UILabel _labelBouns;
    //跑马奖励
    [SerializeField]
    UILabel _labelReward;
    [SerializeField]
    GameObject _spriteBg;
    
    public void SetOBRRDataUI( int index)
    {
        // The index must be within obRacingResultDatas.
        Game.Play.OfflineBet.OBRacingResultData data = Player.Instance.PlayerOfflineBet.obRacingResultDatas[index];
        _labelSession.text = data.session.ToString();
        _labelReward.text = data.reward.ToString();
        // Even indexes show the background sprite and odd ones hide it, so rows alternate.
        if (index % 2 == 0)
        {
            _spriteBg.SetActive(true); 
        }
        else
        {
            _spriteBg.SetActive(false);
        }
        List<string> bounsString = new List<string>();
        // Only GodHorse, DoubleLine and DoubleOdds add a text; other racing types add none.
        Game.Gamble.GambleData.RacingType rcType = (Game.Gamble.GambleData.RacingType)data.racingMode;
        switch (rcType)
        {
            case Game.Gamble.GambleData.RacingType.GodHorse:
                bounsString.Add(SysMsg.GetMsgTextByIndex(323));
                break;
            case Game.Gamble.GambleData.RacingType.DoubleLine:
                bounsString.Add(SysMsg.GetMsgTextByIndex(324));
                break;
            case Game.Gamble.GambleData.RacingType.DoubleOdds:
                bounsString.Add(SysMsg.GetMsgTextByIndex(325));
                break;
            default:
                break;
        }
        // jpMode is shifted by one before the cast, so a jpMode of n maps to the LotteryType whose
        // value is n + 1. Only Bingo_five and Bingo_Three add a text.
        LotteryType loType = (LotteryType)(data.jpMode + 1);
        switch (loType)
        {
            case LotteryType.Bingo_five:
                bounsString.Add(SysMsg.GetMsgTextByIndex(326));
                break;
            case LotteryType.Bingo_Three:
                bounsString.Add(SysMsg.GetMsgTextByIndex(327));
                break;
        }
        SetBounsText(bounsString);
       
    }

    /// <summary>
    /// One text is shown as is, and two are joined with a comma and no space, for example "A,B". No
    /// texts clear the label.
    /// </summary>
    void SetBounsText(List<string> bounsString)
    {
        int length = bounsString.Count;
        switch (length)
        {
            case 1:
                _labelBouns.text = bounsString[0];
                break;
            case 2:
                _labelBouns.text = string.Format("{0},{1}", bounsString[0], bounsString[1]);
                break;
            default:
                _labelBouns.text = string.Empty;
                break;
        }
    }






}
