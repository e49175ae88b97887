/*
 * Shows the player's own GG rank, nickname and head image, and on Facebook logins lets the player
 * post a screenshot of the panel. Each enable restarts UpdatePanel, which fills the labels, then
 * waits for the head sprite's atlas before choosing between a fetched profile picture and a
 * built-in head sprite. The post button chains a reauthorization request, a screenshot, a file
 * poll and an image upload. The panel closes once the upload reports back.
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
using System.IO;
using Game.Option.Rank;

namespace Game.Gui.Panel
{
    public class PanelRankTop : PanelBase
    {
        [SerializeField]
        private UILabel _titleLabel;
        [SerializeField]
        private UILabel _nickNameLabel;
        [SerializeField]
        private UILabel _myRankLabel;
        [SerializeField]
        private UISprite _headSprite;
        [SerializeField]
        private UITexture _headTexture;
        [SerializeField]
        private GameObject _btnClose;
        [SerializeField]
        private GameObject _btnPost;

        protected override void OnPanelAwake()
        {
            UIEventListener.Get(_btnClose).onClick = OnBtnCloseClick;
            // The post button is both shown and wired only for Facebook logins; for other login
            // types it stays hidden and has no click handler.
            if (Player.Instance.PlayerWeb.WebType == DefLoginType.LOGIN_WEB_TYPE_FACEBOOK)
            {
				_btnPost.SetActive(true);
                UIEventListener.Get(_btnPost).onClick = OnBtnPostClick;
            }
            else
            {
                _btnPost.SetActive(false);
            }
        }

        protected override void OnPanelStart()
        {

        }

        protected override void OnPanelUpdate()
        {

        }

        protected override void OnPanelEnable()
        {
            // Runs on every enable, so the labels and head image are refreshed each time the panel
            // is shown again.
            StartCoroutine("UpdatePanel");
        }

        protected override void OnPanelDisable()
        {

        }

        protected override void OnPanelDestroy()
        {
            
        }

        /// <summary>
        /// 刷新面板
        /// </summary>
        IEnumerator UpdatePanel()
        {
            RankStData rankStData = Player.Instance.PlayerRank.GetRankStData(PlayerRank.RANK_TYPE_GG);
            // A missing GG rank entry shows "???" instead of a number.
            _myRankLabel.text = rankStData == null ? "???" : rankStData.myRank.ToString();
            _nickNameLabel.text = Player.Instance.PlayerInfo.nickname;
            //头像
            while (_headSprite.atlas == null)
            {
                // Polls every 0.2 seconds until the head sprite has an atlas, so the sprite name
                // is only set once there is an atlas to resolve it against.
                yield return new WaitForSeconds(.2f);
            }
            //撇卡裂变图标还是头像
            if (Player.Instance.PlayerInfo.PhotoNum == 1)
            {
                // PhotoNum 1 selects the Facebook profile picture: the sprite is blanked so only
                // the texture shows, and the texture is set later when the fetch returns; a null
                // result leaves the previous texture in place.
                _headSprite.spriteName = string.Empty;
                Facebook.instance.fetchProfileImageForUserId(Player.Instance.PlayerWeb.WebUid, (tex) =>
                {
                    if (tex != null)
                    {
                        _headTexture.mainTexture = tex;
                    }
                });
            }
            else
            {
                // Any other PhotoNum indexes HEAD_SPRITES directly, so it must be within that
                // array's range; the texture is cleared so no earlier profile picture remains.
                _headTexture.mainTexture = null;
                _headSprite.spriteName = PanelSpriteNameDefine.HEAD_SPRITES[Player.Instance.PlayerInfo.PhotoNum];
            }
            yield break;
        }

        private void OnBtnCloseClick(GameObject btn)
        {
            // Closes by asking the current scene to switch using the "rank_top" key.
            SceneManager.Instance.CurScene.Switch2SubScene("rank_top");
        }

        private void OnBtnPostClick(GameObject btn)
        {
            // Same login check as OnPanelAwake; non-Facebook logins do nothing here.
            if (Player.Instance.PlayerWeb.WebType != DefLoginType.LOGIN_WEB_TYPE_FACEBOOK) return;
            // Requests publish permission and starts the capture straight away, without waiting
            // for the reauthorization result; the fixed delays in the coroutines below are the
            // only wait.
            FacebookCombo.reauthorizeWithPublishPermissions(new string[] { "publish_actions" }, FacebookSessionDefaultAudience.onlyMe);
            StartCoroutine("WaitSecondsThenScreenShot", 0);
        }

        private IEnumerator WaitSecondsThenScreenShot(float second)
        {
            yield return new WaitForSeconds(second);
            if (Player.Instance.PlayerWeb.WebType == DefLoginType.LOGIN_WEB_TYPE_FACEBOOK)
            {
                // Saved under a bare file name; WaitScreenShotAndPost looks for it under
                // persistentDataPath.
                Application.CaptureScreenshot("RankTop.png");
                // With this 2 s and the 2 s at the start of WaitScreenShotAndPost, the file is
                // first checked about 4 s after the capture, then up to five more times one second
                // apart, about 9 s in all.
                yield return new WaitForSeconds(2);
                yield return WaitScreenShotAndPost();
            }
        }

        private IEnumerator WaitScreenShotAndPost()
        {
            yield return new WaitForSeconds(2f);
            // Clears the reauthorization-succeeded handler before posting.
            Player.Instance.PlayerWeb.onReauthorizationSucceededEvent = null;
            string path = string.Format("{0}/RankTop.png", Application.persistentDataPath);
            int tryCount = 0;
            while (!File.Exists(path) && tryCount < 5)
            {
                tryCount++;
                yield return new WaitForSeconds(1f);
            }
            // After the retries run out, the post is abandoned with an error log and the panel
            // stays open.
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
                // Closes from inside the upload callback, whether the post failed or succeeded.
                OnBtnCloseClick(_btnClose);
            });
            
        }
    }
}
