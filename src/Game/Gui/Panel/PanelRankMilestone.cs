/*
 * Shows a ranking milestone: the title, the player's own rank and up to three top entries, taken
 * from the RANK_TYPE_GG rank data on the Player singleton. OnPanelAwake binds each _groupRankObj
 * entry's child widgets into a GroupTopRank, wires the close button, reads the data once and fills
 * the panel. Each top slot is filled by its own coroutine. That coroutine hides slots with no
 * ladder entry, waits for the head sprite's atlas, and then shows either a fetched profile texture
 * or an icon sprite. Closing always switches the sub scene, and when flagged as the last showing
 * it also puts up a message whose callback asks to leave the game.
 */
using System;
using System.Collections;

using UnityEngine;

using Game.Core.Common;
using Game.Core.Design;
using Game.Core.Gui.Panel;


using Game.Common;
using Game.Design;
using Game.Design.Table;
using Game.Net;
using Game.Net.NetCmd;
using Game.Play;
using Game.Play.Rank;

using SceneMgr = Game.Core.Scene.SceneManager;

namespace Game.Gui.Panel
{
    public class PanelRankMilestone : PanelBase
    {
        [SerializeField]
        private UILabel _titleLabel;
        [SerializeField]
        private UILabel _myRankLabel;

        [SerializeField]
        private GameObject[] _groupRankObj;

        [SerializeField]
        private GameObject _btnClose;

        RankStData _data;
        /// <summary>
        /// Slot i shows ladder entry i; the array is recreated in OnPanelAwake.
        /// </summary>
        GroupTopRank[] _groupRank = new GroupTopRank[3];

        protected override void OnPanelAwake ()
        {
            // Requires _groupRankObj to hold at least three objects, one per slot.
            _groupRank = new GroupTopRank[3];
            for(int i = 0; i < _groupRank.Length; ++i)
            {
                _groupRank[i] = new GroupTopRank();
                SetGroupTopRank(_groupRank[i], _groupRankObj[i]);
            }

            UIEventListener.Get(_btnClose).onClick = OnBtnCloseClick;

            // Read only here, so the panel reflects the rank data as it stood at Awake.
            _data = SingletonBase<Player>.Instance.PlayerRank.GetRankStData(PlayerRank.RANK_TYPE_GG);

            UpdatePanel();
        }

		protected override void OnPanelStart ()
		{
		}

		protected override void OnPanelUpdate ()
		{}

		protected override void OnPanelEnable ()
		{}

		protected override void OnPanelDisable ()
		{}

		protected override void OnPanelDestroy ()
		{}

        private void UpdatePanel()
        {
            for(int i = 0; i < _groupRank.Length; ++i)
            {
                // Started by name so the 1-based rank is passed as the coroutine's single
                // argument: i=0 becomes rank 1, which fills slot 0.
                StartCoroutine("UpdateGroupTopRank", i + 1);
            }

            UpdateMyRank();
            UpdateTitle();
        }

        private IEnumerator UpdateGroupTopRank(int rank)
        {
            int order = rank - 1;

            // Fewer ladder entries than this rank hides the slot. With two entries, for example,
            // slot 3 is hidden and cleared.
            if(_data.ladderData.Count < rank)
            {
                _groupRankObj[order].SetActive(false);
                _groupRank[order].headicon.spriteName = string.Empty;
                _groupRank[order].headtexture.mainTexture = null;
                _groupRank[order].nickName.text = string.Empty;

                yield break;
            }

            _groupRankObj[order].SetActive(true);
            RankData rankData = _data.ladderData[order];
            RankExData exData = SingletonBase<Player>.Instance.PlayerRank.GetRankExData(rankData.GID);

            // Without extra data the slot stays visible but blank.
            if(exData == null)
            {
                _groupRank[order].headicon.spriteName = string.Empty;
                _groupRank[order].headtexture.mainTexture = null;
                _groupRank[order].nickName.text = string.Empty;

                yield break;
            }

            // Polls every 0.2 s until the sprite has an atlas, so the sprite name set below can
            // resolve.
            while(_groupRank[order].headicon.atlas == null)
            {
                yield return new WaitForSeconds(0.2f);
            }
            
            // Icon id 1 uses the profile picture fetched from Facebook. The texture is applied
            // whenever the callback delivers a non-null one, and the sprite is cleared so only the
            // texture shows. Other ids index HEAD_SPRITES.
            if(exData.IconID == 1)
            {
                Facebook.instance.fetchProfileImageForUserId(exData.UID, (Texture2D tex) =>
                    {
                        if(tex != null)
                        {
                            _groupRank[order].headtexture.mainTexture = tex;
                        }
                    });

                _groupRank[order].headicon.spriteName = string.Empty;
            }
            else
            {
                _groupRank[order].headtexture.mainTexture = null;
                _groupRank[order].headicon.spriteName = PanelSpriteNameDefine.HEAD_SPRITES[(int)exData.IconID];
            }
            
            _groupRank[order].nickName.text = exData.NickName;
        }

        private void UpdateMyRank()
        {
            string _myRankS = string.Empty;

            // A rank of 0 is inserted into the message as "???".
            if(_data.myRank == 0)
            {
                _myRankS = "???";
            }
            else
            {
                _myRankS = _data.myRank.ToString();
            }

            string _nMyRank = string.Format(SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.MyRankUp), _myRankS);

            _myRankLabel.text = _nMyRank;
        }

        private void UpdateTitle()
        {
            _titleLabel.text = _data.rankName;
        }

        /// <summary>
        /// Looks up widgets by paths relative to the slot object. Any widget not found leaves its
        /// field unset, and the method returns true only when all three are found.
        /// </summary>
        private bool SetGroupTopRank(GroupTopRank rank, GameObject group)
        {
            Transform t;

            t = group.transform.FindChild("Group_Head/Sprite_Head");

            if(t != null)
            {
                rank.headicon = t.gameObject.GetComponent<UISprite>();
            }

            t = group.transform.FindChild("Group_Head/Texture_Head");

            if(t != null)
            {
                rank.headtexture = t.gameObject.GetComponent<UITexture>();
            }
            
            t = group.transform.FindChild("Label_NickName");

            if(t != null)
            {
                rank.nickName = t.gameObject.GetComponent<UILabel>();
            }

            if(rank.headicon != null && rank.headtexture != null && rank.nickName != null)
            {
                return true;
            }
            
            return false;
        }

        private void OnBtnCloseClick(GameObject btn)
        {
			// The message is only added on the last showing; the sub-scene switch below happens in
			// either case.
			if (SingletonBase<Player>.Instance.PlayerGamble.isLastTimeShowRankMilestone)
			{
				SingletonBase<SceneMgr>.Instance.ShowInfoMsg(SysMsgID.MsgWHREndReturnToLobby, 0f, ReturnLobbyScene);
			}

            SingletonBase<SceneMgr>.Instance.CurScene.Switch2SubScene("rank_milestone");
        }

		private void ReturnLobbyScene()
		{
			SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_TRY_LEAVE_GAME, 0, 1);
		}
    }
}
