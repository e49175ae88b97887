/*
 * Shows the player's friend list and one recommended friend with an invite button, all read from
 * Player.Instance.PlayerFriend. Three things lead to RefreshRecmdFriend: enabling the view, a
 * dirty flag polled in Update, and the recommend-update callback. The first two also restart
 * RefreshFriendList, which sorts the friend GIDs and fills the scroll view. RefreshRecmdFriend
 * sets the name, starts the icon coroutine and tints the label and invite button white or grey.
 * Clicking invite sends one friend request and sets the invited flag, so later refreshes keep the
 * button grey.
 */
using System;
using UnityEngine;
using Game.Play.Friend;
using Game.Play;
using Game.Core.Common;
using Game.Common;
using Game.Option.Friend;

namespace Game.Gui.Panel
{
    //The view for the friend list, including recommended frined
    public class FriendPage_1 : MonoBehaviour
    {
        /// <summary>
        /// 检查间隔，单位s
        /// </summary>
        const float DirtyCheckInterval = 0.5f;

        [SerializeField]
        UILabel _recmdFriend;
        [SerializeField]
        UILabel _friendNumLabel;
        [SerializeField]
        UISprite _recmdFriendIconSprite;
        [SerializeField]
        UITexture _recmdFriendIconTexture;
        [SerializeField]
        UIGrid _friendListGrid;
        [SerializeField]
        UjScrollView _scrollView;
        [SerializeField]
        GameObject btnInvite;

        [SerializeField]
        GameObject FriendListSample;

        /// <summary>
        /// Sorted friend GIDs that the scroll view rows index into; each list refresh replaces it
        /// with the player's list.
        /// </summary>
        System.Collections.Generic.List<string> _friendGIDs;
        /// <summary>
        /// Time.time of the last dirty check. It starts at zero, so the first check happens once
        /// Time.time passes 0.5.
        /// </summary>
        float _timer;

        /// <summary>
        /// Tint for the recommended name and invite button when inviting is not possible.
        /// </summary>
        Color grey = new Color(0.55f, 0.55f, 0.55f);

        void Awake()
        {
            UIEventListener.Get(btnInvite).onClick = OnBtnInviteClick;
            _friendGIDs = new System.Collections.Generic.List<string>();
        }

        void OnEnable()
        {
            RefreshRecmdFriend();
            // Started by name so that StopCoroutine("RefreshFriendList") in OnDisable can match
            // it.
            StartCoroutine("RefreshFriendList");

            // Plain assignment replaces any earlier handler, so only this view is notified while
            // it is enabled.
            Player.Instance.PlayerFriend.onUpdateRecmdFriend = new PlayerFriend.onDirty(RefreshRecmdFriend);
        }

        void OnDisable()
        {
            StopCoroutine("RefreshFriendList");
            // The callback is cleared only while the application is playing.
            if (Application.isPlaying)
            {
                Player.Instance.PlayerFriend.onUpdateRecmdFriend = null;
            }
        }

        void Update()
        {
            if (Time.time > _timer + DirtyCheckInterval)
            {
                _timer = Time.time;
                // The flag is cleared after both refreshes, so one change is handled once per 0.5
                // s check rather than every frame.
                if (Player.Instance.PlayerFriend.IsFriendDatasDirty)
                {
                    RefreshRecmdFriend();
                    StartCoroutine("RefreshFriendList");
                    Player.Instance.PlayerFriend.IsFriendDatasDirty = false;
                }
            }
        }

        void RefreshRecmdFriend()
        {
            string gid = Player.Instance.PlayerFriend.RecmdFriend;
            // A GID of "0" shows a blank entry and sets the invited flag, which keeps the invite
            // button grey.
            if (gid == "0")
            {
                FriendData noFriendData = new FriendData(string.Empty, string.Empty, 0, 0, string.Empty, 0, 0, 0, 0, 0,false);
                _recmdFriend.text = noFriendData.NickName;
                StartCoroutine(SetRecmdFriendIcon(noFriendData));
                Player.Instance.PlayerFriend.IsRecmdFriendInvited = true;
            }
            else if (Player.Instance.PlayerFriend.GetFriendData().ContainsKey(gid))
            {
                FriendData data = Player.Instance.PlayerFriend.GetFriendData()[gid];
                _recmdFriend.text = data.NickName;
                StartCoroutine(SetRecmdFriendIcon(data));
            }
            else
            {
                // A GID with no cached friend data also shows a blank entry, but it leaves the
                // invited flag unchanged.
                FriendData noFriendData = new FriendData(string.Empty, string.Empty, 0, 0, string.Empty, 0, 0, 0, 0, 0, false);
                _recmdFriend.text = noFriendData.NickName;
                StartCoroutine(SetRecmdFriendIcon(noFriendData));
            }

            // Inviting is shown as possible only when the player has not yet invited, the GID is
            // not the player's own and its data is cached. Children 0 and 1 of the invite button
            // hold the two sprites that get tinted.
            if (!Player.Instance.PlayerFriend.IsRecmdFriendInvited
                && gid != Player.Instance.PlayerInfo.GID
                && Player.Instance.PlayerFriend.GetFriendData().ContainsKey(gid))
            {
                _recmdFriend.color = Color.white;
                btnInvite.transform.GetChild(0).GetComponent<UISprite>().color
                    = Color.white;
                btnInvite.transform.GetChild(1).GetComponent<UISprite>().color
                    = Color.white;
            }
            else
            {
                _recmdFriend.color = grey;
                btnInvite.transform.GetChild(0).GetComponent<UISprite>().color
                    = grey;
                btnInvite.transform.GetChild(1).GetComponent<UISprite>().color
                    = grey;
            }
            
        }


        System.Collections.IEnumerator SetRecmdFriendIcon(FriendData friendData)
        {
            // Waits one frame at a time until the head sprite has an atlas before touching either
            // icon widget.
            while (_recmdFriendIconSprite.atlas == null)
            {
                yield return null;
            }
            // IconNumber 1 shows a profile picture fetched by UID into the texture, 0 hides both
            // widgets, and any other value picks a head sprite by that index.
            if (friendData.IconNumber == 1)
            {
                _recmdFriendIconSprite.gameObject.SetActive(false);
                _recmdFriendIconTexture.gameObject.SetActive(true);
                Facebook.instance.fetchProfileImageForUserId(friendData.UID, (tex) =>
                    {
                        // A null result leaves the previous texture in place.
                        if (tex != null)
                            _recmdFriendIconTexture.mainTexture = tex;
                        
                    });
                
            }
            else if (friendData.IconNumber == 0)
            {
                _recmdFriendIconSprite.gameObject.SetActive(false);
                _recmdFriendIconTexture.gameObject.SetActive(false);
            }else
            {
                _recmdFriendIconSprite.gameObject.SetActive(true);
                _recmdFriendIconTexture.gameObject.SetActive(false);

                _recmdFriendIconSprite.spriteName = PanelSpriteNameDefine.HEAD_SPRITES[friendData.IconNumber];
            }
        }

        System.Collections.IEnumerator RefreshFriendList()
        {

            // The count label uses FriendNum, while the rows come from FriendGIDs.
            int FriendNum = (int)Player.Instance.PlayerFriend.FriendNum;

            //set friend number
            _friendNumLabel.text = string.Format(SysMsg.GetMsgText(SysMsgID.FRIEND_NUM_LABEL), FriendNum);

            _friendGIDs = Player.Instance.PlayerFriend.FriendGIDs;
            // Order is GIDs without friend data first, then apprentices (IsIApprentice true), then
            // string CompareTo. For example, z with no data, b an apprentice and a not an
            // apprentice sort as z, b, a.
            _friendGIDs.Sort((x, y) =>
                {
                    if (!Player.Instance.PlayerFriend.checkFriendDataExists(x)
                        && !Player.Instance.PlayerFriend.checkFriendDataExists(y))
                    {
                        return 0;
                    }
                    if (!Player.Instance.PlayerFriend.checkFriendDataExists(x))
                    {
                        return -1;
                    }
                    if (!Player.Instance.PlayerFriend.checkFriendDataExists(y))
                    {
                        return 1;
                    }
                    if (!(Player.Instance.PlayerFriend.GetFriendData()[x].IsIApprentice)
                        && Player.Instance.PlayerFriend.GetFriendData()[y].IsIApprentice)
                    {
                        return 1;
                    }
                    if (Player.Instance.PlayerFriend.GetFriendData()[x].IsIApprentice
                        && !Player.Instance.PlayerFriend.GetFriendData()[y].IsIApprentice)
                    {
                        return -1;
                    }
                    return x.CompareTo(y);
                });
            // At least four rows are always built. With two friends, for example, rows 2 and 3
            // receive string.Empty.
            if (FriendNum < 4)
            {
                FriendNum = 4;
            }
            if (_scrollView != null)
            {
                _scrollView.Reposition(null);
                _scrollView.SetContent<MyFriendSample>(
                    FriendNum, (obj, idx) =>
                    {
                        if (_friendGIDs.Count > idx)
                        {
                            obj.UpdateFriendSample(_friendGIDs[idx]);
                        }
                        else
                        {
                            obj.UpdateFriendSample(string.Empty);
                        }

                    });
            }
            // There is no earlier yield, so StartCoroutine runs the whole body at once.
            yield break;
        }

        void OnBtnInviteClick(GameObject btn)
        {
            // A request is sent only while the invited flag is unset. The refresh that follows
            // then greys the button.
            if (!Player.Instance.PlayerFriend.IsRecmdFriendInvited)
            {
                Player.Instance.PlayerFriend.SendAddFriend(
                    Player.Instance.PlayerFriend.RecmdFriend);
                Player.Instance.PlayerFriend.IsRecmdFriendInvited = true;
            }
            RefreshRecmdFriend();
        }
    }
}
