/*
 * Fills one row of the ranking list for a given index, reading the ladder entry from PlayerRank
 * and the nickname from its extra data by GID. Any missing data blanks the row, and odd indexes
 * show the background sprite to give alternating rows.
 */
using UnityEngine;
using Game.Core.Common;
using Game.Play.Rank;

public class RankingSample : MonoBehaviour 
{
    #region class member

    #region inspector member
    [SerializeField]
    private UILabel _labelOrder;
    [SerializeField]
    private UILabel _labelName;
    [SerializeField]
    private UILabel _labelScores;
    [SerializeField]
    private UILabel _labelReward;
    [SerializeField]
    private UISprite _spriteBg;
    #endregion

    #region inside member

    #endregion

    #region method
    public void SetRankingMsg (int index)
    {
        SetBg (index);
        RankStData rankStData = SingletonBase<Game.Play.Player>.Instance.PlayerRank.GetRankStData (PlayerRank.RANK_TYPE_GG);
        // Falls back to last season's ladder when the current one is missing; if both are missing,
        // the row is blanked.
        if (rankStData == null) {
            rankStData = SingletonBase<Game.Play.Player>.Instance.PlayerRank.GetRankStData (PlayerRank.RANK_TYPE_GG_LAST);
        }
        if (rankStData == null) {
            SetEmpty ();
            return;
        }
        // An index past the end of the ladder blanks the row rather than throwing.
        if (index >= rankStData.ladderData.Count) {
            SetEmpty ();
            return;
        }
        RankData data = rankStData.ladderData [index];
        // A ladder entry without extra data is blanked as a whole rather than shown without a
        // name.
        RankExData exData = SingletonBase<Game.Play.Player>.Instance.PlayerRank.GetRankExData (data.GID);
        if (exData == null) {
            SetEmpty ();
            return;
        }
        _labelOrder.text = data.Rank.ToString ();
        _labelName.text = exData.NickName;
        _labelScores.text = data.Score.ToString ();
        _labelReward.text = data.Reward.ToString ();
    }

    private void SetEmpty ()
    {
        _labelOrder.text = string.Empty;
        _labelName.text = string.Empty;
        _labelScores.text = string.Empty;
        _labelReward.text = string.Empty;
    }

    private void SetBg (int index)
    {
        // Indexes 1 and 3 show the background sprite; indexes 0 and 2 hide it.
        if (index % 2 == 1) {
            SetBgBright (true);
        } else {
            SetBgBright (false);
        }
    }

    private void SetBgBright (bool bright)
    {
        _spriteBg.gameObject.SetActive (bright);
    }
    #endregion
    #endregion
}
