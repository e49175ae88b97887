/*
 * Animates the player's head group climbing past the friends they just overtook, using the rank-up
 * data held by PlayerRank, and captures a screenshot when the climb ends. On enable, one group is
 * filled for the player and one per overtaken friend, then ShowEffect tweens the groups between
 * the anchor transforms. _isFinish, set when the player's tween ends, gates both closing and the
 * Facebook post. The post button requests publish permission, then polls for the saved screenshot
 * file and uploads it.
 */
using UnityEngine;
using System.Collections;
using Game.Core.Common;
using Game.Play;
using Game.Play.Gamble;
using Game.Play.Friend;
using Game.Play.Rank;
using Game.Core.Gui.Panel;
using Game.Core.Extension;
using Game.Core.Scene;
using Game.Core.Util;
using Game.Option.Rank;
using System.IO;

namespace Game.Gui.Panel
{
    public class PanelRankUp : PanelBase
    {
        [SerializeField]
        private GroupRankUp _groupMe;
        [SerializeField]
        private GroupRankUp[] _groupFriend;
        [SerializeField]
        private Transform[] _anchors;
        [SerializeField]
        private GameObject _btnClose;
        [SerializeField]
        private GameObject _btnFbPost;
        /// <summary>
        /// Seconds for one slot step; the player's tween lasts this times the number of overtaken
        /// friends.
        /// </summary>
        [SerializeField]
        private float _twDuration;
        [SerializeField]
        private float _twDelay;
        /// <summary>
        /// Becomes true when the player's tween finishes; until then close and post clicks are
        /// ignored.
        /// </summary>
        private bool _isFinish;

        protected override void OnPanelAwake()
        {
            UIEventListener.Get(_btnClose).onClick = OnBtnCloseClick;
            if (Player.Instance.PlayerWeb.WebType == DefLoginType.LOGIN_WEB_TYPE_FACEBOOK)
            {
                _btnFbPost.SetActive(true);
                UIEventListener.Get(_btnFbPost).onClick = OnBtnFbPostClick;
            }
            else
            {
                _btnFbPost.SetActive(false);
            }
            _isFinish = false;
        }

        protected override void OnPanelStart()
        {

        }

        protected override void OnPanelUpdate()
        {

        }

        protected override void OnPanelEnable()
        {
            InitOrUpdatePanel();
        }

        protected override void OnPanelDisable()
        {
            // Clears the PlayerRank overtake flag whenever the panel is hidden.
            Player.Instance.PlayerRank.IsShowRankovertake = false;
        }

        protected override void OnPanelDestroy()
        {

        }

        private void InitOrUpdatePanel()
        {
            RankUpData rankUpData = Player.Instance.PlayerRank.rankUpData;
            // Builds a FriendData for the local player from PlayerInfo and PlayerWeb, so _groupMe
            // is filled through the same SetRankExData call as the friend groups.
            FriendData myData = new FriendData(Player.Instance.PlayerInfo.GID, Player.Instance.PlayerWeb.WebUid, Player.Instance.PlayerWeb.WebType, Player.Instance.PlayerInfo.money, Player.Instance.PlayerInfo.nickname, 0, 0, Player.Instance.PlayerInfo.PhotoNum, 0, 0,false);
            _groupMe.SetRankExData(myData, rankUpData.MyRank);
            for (int i = 0; i < _groupFriend.Length; i++)
            {
                // FirendsGid must not outnumber _groupFriend, since ShowEffect indexes groups up
                // to that count; groups past the GID count are hidden.
                if (i < rankUpData.FirendsGid.Length)
                {
                    _groupFriend[i].gameObject.SetActive(true);
                    // Each friend is looked up in the friend data by GID and gets 0 where the
                    // player gets MyRank.
                    _groupFriend[i].SetRankExData(Player.Instance.PlayerFriend.GetFriendData()[rankUpData.FirendsGid[i]], 0);
                }
                else
                {
                    _groupFriend[i].gameObject.SetActive(false);
                }
            }
            ShowEffect();
        }

        private void ShowEffect()
        {
            RankUpData rankUpData = Player.Instance.PlayerRank.rankUpData;
            // _anchors needs at least length + 1 entries, because anchor[length] is read.
            int length = rankUpData.FirendsGid.Length;
            TweenPosition tpMe = _groupMe.gameObject.GetAddComponent<TweenPosition>();
            tpMe.@from = _anchors[0].localPosition;
            // The player slides from the first anchor to anchor[length], one slot per overtaken
            // friend, over _twDuration * length after _twDelay.
            tpMe.to = _anchors[length].localPosition;
            tpMe.delay = _twDelay;
            tpMe.duration = _twDuration * length;
            tpMe.ResetToBeginning();
            TweenPosition[] tpFriend = new TweenPosition[length];
            for (int i = 0; i < length; i++)
            {
                // Example with length 2, _twDuration 0.5, _twDelay 0.2: the player moves
                // anchor0→anchor2 from 0.2 s to 1.2 s; _groupFriend[0] steps anchor1→anchor0 from
                // 0.2 s to 0.7 s and _groupFriend[1] steps anchor2→anchor1 from 0.7 s to 1.2 s, so
                // each friend drops one slot as the player passes it.
                tpFriend[i] = _groupFriend[length - i - 1].gameObject.GetAddComponent<TweenPosition>();
                tpFriend[i].from = _anchors[length - i].localPosition;
                tpFriend[i].to = _anchors[length - i - 1].localPosition;
                tpFriend[i].delay = _twDuration * (length - i - 1) + _twDelay;
                tpFriend[i].duration = _twDuration;
            }
            tpMe.PlayForward();
            for (int i = 0; i < length; i++)
            {
                // Each friend tween is reset before playing so a later enable starts it again from
                // its from position, as the player tween was reset above.
                tpFriend[i].ResetToBeginning();
                tpFriend[i].PlayForward();
            }
            // The finish callback sets _isFinish and captures the screenshot at once, so the file
            // is saved before the post button can take effect.
            tpMe.SetOnFinished((() => {
                    _isFinish = true;
                    StartCoroutine("WaitSecondsThenScreenShot", 0);
            }));
        }

        private void OnBtnCloseClick(GameObject btn)
        {
            // Ignored until the climb animation has finished.
            if (!_isFinish) return;
            SceneManager.Instance.CurScene.Switch2SubScene("rank_up");
        }

        private void OnBtnFbPostClick(GameObject btn)
        {
            if (Player.Instance.PlayerWeb.WebType != DefLoginType.LOGIN_WEB_TYPE_FACEBOOK || !_isFinish)return;
            FacebookCombo.reauthorizeWithPublishPermissions(new string[] { "publish_actions" }, FacebookSessionDefaultAudience.onlyMe);
            // Posts the file saved when the animation finished; no new screenshot is taken here.
            StartCoroutine("WaitScreenShotAndPost");
        }

        private IEnumerator WaitSecondsThenScreenShot(float second)
        {
            yield return new WaitForSeconds(second);
            if (Player.Instance.PlayerWeb.WebType == DefLoginType.LOGIN_WEB_TYPE_FACEBOOK)
            {
                // Saved under a bare file name; WaitScreenShotAndPost looks for it under
                // persistentDataPath.
                Application.CaptureScreenshot("RankUp.png");
            }
        }

        private IEnumerator WaitScreenShotAndPost()
        {
            // The file is first checked 2 s after the click, then up to five more times one second
            // apart.
            yield return new WaitForSeconds(2);
            Player.Instance.PlayerWeb.onReauthorizationSucceededEvent = null;
            string path = string.Format("{0}/RankUp.png", Application.persistentDataPath);
            int tryCount = 0;
            while (!File.Exists(path) && tryCount < 5)
            {
                tryCount++;
                yield return new WaitForSeconds(1f);
            }
            if (!File.Exists(path))
            {
                Debug.LogError("image(" + path + ") isn't exists.");
                yield break;
            }
            var imgBytes = File.ReadAllBytes(path);
            Facebook.instance.postImage(imgBytes, string.Empty, delegate (string error, object result) {
                if (error != null)
                {
                    Debug.LogError(error);
                }
                else
                {
                    Prime31.Utils.logObject(result);
                }
            });
            // Runs right after postImage is called rather than from its callback, so the panel
            // closes without waiting for the upload result.
            OnBtnCloseClick(_btnClose);
        }


    }
}
