/*
 * Shows one mail in a list row. UpdateMailSample stores the MailDataBase and starts four
 * coroutines by name, for the avatar, the description text, the buttons and the countdown, and
 * each waits for the data it needs. Update ticks the countdown every frame. The callback receives
 * AliveBtns, the list of buttons visible for this mail. Since _mailData is set before the
 * coroutines start, UpdateBtn fills that list before the callback runs. Description type 5 changes
 * the mail's button type and restarts UpdateBtn by name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Common;
using Game.Core.Common;
using Game.Core.Design;
using Game.Gui;
using Game.Gui.Panel;
using Game.Core.Web;
using Game.Play;
using Game.Play.Friend;
using Game.Option.Mail;
using Game.Option.Friend;
using GameDesign = Game.Design.Table;


namespace Game.Option.Mail
{
    public class MailSample : MonoBehaviour
    {
        /// <summary>
        /// Receives the same AliveBtns list object the row keeps, so changes made later by a
        /// restarted UpdateBtn show up in it.
        /// </summary>
        public delegate void CbUpdateMailSample(List<GameObject> btns);

        [SerializeField]
        private UISprite _headSprite;
        [SerializeField]
        private UISprite _btnSprite;
        [SerializeField]
        private UITexture _headTexture;
        [SerializeField]
        private UILabel _describeLabel;
        [SerializeField]
        private UILabel _timeLabel;
        [SerializeField]
        private GameObject _btnYes;
        [SerializeField]
        private GameObject _btnNo;
        [SerializeField]
        private GameObject _btnResponse;
        private MailDataBase _mailData;
        /// <summary>
        /// Buttons shown for the current mail; the list is created once in Awake and refilled by
        /// UpdateBtn.
        /// </summary>
        private List<GameObject> AliveBtns;
        public MailDataBase MailData
        {
            get { return _mailData; }
        }
        /// <summary>
        /// Seconds left until the mail's deadline; UpdateTime sets it and Update counts it down.
        /// </summary>
        private float timer;

        private void Awake()
        {
            AliveBtns = new List<GameObject>();
        }

        public void UpdateMailSample(MailDataBase data, CbUpdateMailSample cb)
        {
            // Emptied here so that a BtnType with no matching case keeps no buttons from an
            // earlier mail.
            AliveBtns.Clear();
            _mailData = data;
            // Coroutines are started by string name so that UpdateDescribe can stop and restart
            // UpdateBtn with StopCoroutine(string).
            StartCoroutine("UpdateHeadIcon");
            StartCoroutine("UpdateDescribe");
            StartCoroutine("UpdateBtn");
            StartCoroutine("UpdateTime");

            // A null cb is skipped; by this point UpdateBtn has already run its switch, since it
            // only yields while _mailData is null.
            if (cb != null)
            {
                cb(AliveBtns);
            }
        }

        IEnumerator UpdateHeadIcon()
        {
            // Both avatars stay hidden while the sender's data is loading.
            _headSprite.gameObject.SetActive(false);
            _headTexture.gameObject.SetActive(false);
            string gid = _mailData.FromGid;
            // Checked once per frame; if the sender never enters the cache, the avatars stay
            // hidden and the coroutine keeps waiting.
            while (!SingletonBase<Player>.Instance.PlayerFriend.GetFriendData().ContainsKey(gid))
            {
                yield return null;
            }
            FriendData friendData = SingletonBase<Player>.Instance.PlayerFriend.GetFriendData()[gid];
            // IconNumber 0 shows no avatar, 1 shows the sender's Facebook picture, and any other
            // value picks the HEAD_SPRITES entry at that index.
            if (friendData.IconNumber == 0)
            {
                _headSprite.gameObject.SetActive(false);
                _headTexture.gameObject.SetActive(false);
            }
            else if(friendData.IconNumber == 1)
            {
                _headSprite.gameObject.SetActive(false);
                _headTexture.gameObject.SetActive(true);
                Facebook.instance.fetchProfileImageForUserId(friendData.UID, (Texture2D tex) =>
                    {
                        // A null texture leaves the previous picture in place.
                        if (tex != null)
                        {
                            _headTexture.mainTexture = tex;
                        }

                    });
            }
            else
            {
                _headSprite.gameObject.SetActive(true);
                _headTexture.gameObject.SetActive(false);
                _headSprite.spriteName = PanelSpriteNameDefine.HEAD_SPRITES[friendData.IconNumber];
            }
        }


        IEnumerator UpdateDescribe()
        {
            // Cleared first, so description types with no case below show an empty label.
            _describeLabel.text = string.Empty;

            string gid = _mailData.FromGid;
            // Only description types that use the nickname wait until the sender's data is cached.
            switch (_mailData.DescriptionType)
            {
                case 0: case 1: case 2: case 3: case 15: case 16: case 17: case 19:
                case 20: case 22: case 23: case 24: case 26: case 27:
                    while (!SingletonBase<Player>.Instance.PlayerFriend.GetFriendData().ContainsKey(gid))
                    {
                        yield return null;
                    }
                    break;
            }

            // Types that skipped the wait may find no cache entry and get default(FriendData);
            // none of their cases below read NickName.
            FriendData _friendData = SingletonBase<Player>.Instance.PlayerFriend.GetFriendData().ContainsKey(gid) ? SingletonBase<Player>.Instance.PlayerFriend.GetFriendData()[gid] : default(FriendData);

            // detail is a format string for this description type; each case below fills its
            // placeholders with the nickname, the money or the Param values in a fixed order.
            string detail = SingletonBase<DesignTableManager>.Instance.GetDesignTable<GameDesign.MailDescribeDesignTable>().GetDesStringByDesType(_mailData.DescriptionType);
            switch (_mailData.DescriptionType)
            {
                case 0:
                    _describeLabel.text = string.Format(detail ,_friendData.NickName, _mailData.Money);
                    break;
                case 1:
                    _describeLabel.text = string.Format(detail, _friendData.NickName, _mailData.Money);
                    break;
                case 2:
                    _describeLabel.text = string.Format(detail, _friendData.NickName);
                    break;
                case 3:
                    _describeLabel.text = string.Format(detail, _friendData.NickName);
                    break;
                case 4:
                    {
                        // Param1 is the id used to fetch the achievement text.
                        string achievementDescribe = SingletonBase<DesignTableManager>.Instance.GetDesignTable<GameDesign.AchievementDesignTable>().GetAchievementDescribe((int)_mailData.Param1);
                        _describeLabel.text = string.Format(detail, achievementDescribe, _mailData.Money);
                    }
                    break;
                case 5:
                    _describeLabel.text = string.Format(detail, SetGameTypeName(_mailData.Param3),_mailData.Param2, _mailData.Money); 
                    // Type 5 forces the confirmation button; UpdateBtn is restarted so it reads
                    // the new BtnType.
                    _mailData.BtnType = 3;
                    StopCoroutine("UpdateBtn");
                    StartCoroutine("UpdateBtn");
                    break;
                case 6:
                case 34:
                    // Types 6 and 34 share one format built from Param1 and Money.
                    _describeLabel.text = string.Format(detail, _mailData.Param1, _mailData.Money);
                    break;
                case 8:
                    _describeLabel.text = string.Format(detail, SetGameTypeName(_mailData.Param3), _mailData.Param2);
                    break;
                case 9:
                    _describeLabel.text = string.Format(detail, _mailData.Param2, _mailData.Money);
                    break;
                case 10:
                    _describeLabel.text = string.Format(detail, _mailData.Param2, _mailData.Money);
                    break;
                case 11:
                    _describeLabel.text = string.Format(detail, GetAppraiseWebName(_mailData.Param1), _mailData.Param2);
                    break;
                case 12:
                    _describeLabel.text = string.Format(detail, _mailData.Param1, _mailData.Money);
                    break;
                case 13:
                    _describeLabel.text = string.Format(detail, _mailData.Money);
                    break;
                case 14:
                    // Here Param1 is the game type and Param3 is the stake, which
                    // StakeValueConvertKorW shortens.
                    _describeLabel.text = string.Format(detail, SetGameTypeName(_mailData.Param1), _mailData.Param2, StakeValueConvertKorW(_mailData.Param3), _mailData.Money);
                    break;
                case 15:
                    _describeLabel.text = string.Format(detail, _friendData.NickName);
                    break;
                case 16:
                    _describeLabel.text = string.Format(detail, _friendData.NickName, _mailData.Param1);
                    break;
                case 17:
                    _describeLabel.text = string.Format(detail, _friendData.NickName, _mailData.Param2, _mailData.Param1);
                    break;
                case 18:
                    _describeLabel.text = string.Format(detail, _mailData.Param2, _mailData.Param1);
                    break;
                case 19:
                    _describeLabel.text = string.Format(detail, _friendData.NickName, _mailData.Param1);
                    break;
                case 20:
                    _describeLabel.text = string.Format(detail, _friendData.NickName, _mailData.Param2, _mailData.Param1);
                    break;
                case 21:
                    {
                        string packetName ="";
                        // Taiwan builds use packetName and all others use packetName_EN; both come
                        // from the row keyed by Param1.
                        if(SingletonBase<Player>.Instance.PlayerSetting.Language == BuildLanguage.Taiwan)
                        {
                            packetName = SingletonBase<DesignTableManager>.Instance.GetDesignTable<GameDesign.PacketDesignTable>().GetDesignData((int)_mailData.Param1).packetName;                            
                        }
                        else
                        {
                            packetName = SingletonBase<DesignTableManager>.Instance.GetDesignTable<GameDesign.PacketDesignTable>().GetDesignData((int)_mailData.Param1).packetName_EN;                            
                        }
                        _describeLabel.text = string.Format(detail, packetName, _mailData.Money);
                    }
                    break;
                case 22:
                    _describeLabel.text = string.Format(detail, _friendData.NickName, _mailData.Param1);
                    break;
                case 23:
                    _describeLabel.text = string.Format(detail, _friendData.NickName);
                    break;
                case 24:
                    _describeLabel.text = string.Format(detail, _friendData.NickName, _mailData.Param2, _mailData.Param1);
                    break;
                case 25:
                    _describeLabel.text = string.Format(detail, _mailData.Param2, _mailData.Param1);
                    break;
                case 26:
                    _describeLabel.text = string.Format(detail, _friendData.NickName, _mailData.Param1);
                    break;
                case 27:
                    _describeLabel.text = string.Format(detail, _friendData.NickName, _mailData.Param2, _mailData.Param1);
                    break;
                case 28:
                    _describeLabel.text = string.Format(detail, _mailData.Param2, _mailData.Param1);
                    break;
                case 29:
                    // The converted Money fills two placeholders.
                    _describeLabel.text = string.Format(detail, SetGameTypeName(_mailData.Param1), StakeValueConvertKorW((long)_mailData.Money), StakeValueConvertKorW((long)_mailData.Money));
                    break;
                case 30:
                    _describeLabel.text = string.Format(detail, _mailData.Param2, _mailData.Money);
                    break;
                case 31:
                    _describeLabel.text = string.Format(detail, SetGameTypeName(_mailData.Param1), _mailData.Param2, _mailData.Money);
                    break;
                case 32:
                case 33:
                    // Types 32 and 33 insert the text that was passed to MailDataBase as des.
                    _describeLabel.text = string.Format(detail, _mailData.ParamStr);
                    break;
                case 35:
                    _describeLabel.text = string.Format(detail, _mailData.Money);
                    break;
            }
        }


        IEnumerator UpdateBtn()
        {
            // All three buttons start hidden, so a BtnType with no matching case shows none.
            _btnResponse.SetActive(false);
            _btnYes.SetActive(false);
            _btnNo.SetActive(false);
            // Waits only while _mailData is unset; UpdateMailSample sets it before starting this
            // coroutine, so the switch normally runs at once.
            while (_mailData == null)
            {
                yield return null;
            }
            switch (_mailData.BtnType)
            {
                // Types 0, 1 and 3 all use the single response button and differ only in the label
                // sprite: receive, accept or confirmation.
                case 0:
                    _btnYes.SetActive(false);
                    _btnNo.SetActive(false);
                    _btnResponse.SetActive(true);
                    // Expects the button's second child to hold the label sprite; MakePixelPerfect
                    // resizes it to fit the new sprite.
                    UISprite btnDesciption0 = _btnResponse.transform.GetChild(1).GetComponent<UISprite>();
                    btnDesciption0.spriteName = "btnT_receive";
                    btnDesciption0.MakePixelPerfect();
                    AliveBtns.Clear();
                    AliveBtns.Add(_btnResponse);
                    break;
                case 1:
                    _btnYes.SetActive(false);
                    _btnNo.SetActive(false);
                    _btnResponse.SetActive(true);
                    UISprite btnDesciption1 = _btnResponse.transform.GetChild(1).GetComponent<UISprite>();
                    btnDesciption1.spriteName = "btnT_accept";
                    btnDesciption1.MakePixelPerfect();
                    AliveBtns.Clear();
                    AliveBtns.Add(_btnResponse);
                    break;
                case 2:
                    // Type 2 shows the yes and no pair and lists both as alive.
                    _btnYes.SetActive(true);
                    _btnNo.SetActive(true);
                    _btnResponse.SetActive(false);
                    UISprite btnDesciption2 = _btnYes.transform.GetChild(1).GetComponent<UISprite>();
                    btnDesciption2.spriteName = "btnT_yes";
                    btnDesciption2 = _btnNo.transform.GetChild(1).GetComponent<UISprite>();
                    btnDesciption2.spriteName = "btnT_no";
                    AliveBtns.Clear();
                    AliveBtns.Add(_btnYes);
                    AliveBtns.Add(_btnNo);
                    break;
                case 3:
                    _btnYes.SetActive(false);
                    _btnNo.SetActive(false);
                    _btnResponse.SetActive(true);
                    UISprite btnDesciption3 = _btnResponse.transform.GetChild(1).GetComponent<UISprite>();
                    btnDesciption3.spriteName = "btnT_confirmation";
                    btnDesciption3.MakePixelPerfect();
                    AliveBtns.Clear();
                    AliveBtns.Add(_btnResponse);
                    break;                    
            }
        }

        IEnumerator UpdateTime()
        {
            // Starting at 0 lets Update tick past zero and hide the label while the deadline is
            // not yet known.
            timer = 0;
            // Waits for both the mail data and a positive server time, because the subtraction
            // below needs a real clock.
            while (_mailData == null || SingletonBase<Player>.Instance.PlayerSession.ServerTime <= 0)
            {
                yield return null;
            }

            // Signed subtraction: a deadline already past gives a negative value, so the label
            // stays hidden.
            long _timeLeft = (long)_mailData.Deadtime - (long)SingletonBase<Player>.Instance.PlayerSession.ServerTime;
            timer = Convert.ToSingle(_timeLeft);
            if (timer < 0)
            {
                // A deadline that has already passed hides the label at once, and Update then
                // skips it because timer is negative.
                _timeLabel.gameObject.SetActive(false);
            }
        }

        void Update()
        {
            // Once the timer passes below zero the label is hidden and no longer updated.
            if (timer >= 0)
            {
                // Shows the label every frame, which also brings it back if an earlier pass hid it
                // before UpdateTime set a positive value.
                _timeLabel.gameObject.SetActive(true);
                timer -= Time.deltaTime;
                if (timer < 0)
                {
                    // Hidden at the moment the countdown crosses zero, and no text is written for
                    // that frame.
                    _timeLabel.gameObject.SetActive(false);
                    return;
                }
                // Splits the seconds into days, hours, minutes and seconds; for example, 90061
                // gives 1, 1, 1 and 1.
                _timeLabel.text = string.Format(SysMsg.GetMsgText(SysMsgID.FRIEND_TIMER), 
                    Mathf.Floor(timer / 86400f), 
                    Mathf.Floor((timer % 86400f) / 3600f),
                    Mathf.Floor((timer % 3600f) / 60f),
                    Mathf.Floor((timer % 60f)));
            }
            
        }

        /// <summary>
        /// Looks up the table name in TableListDesignTable, with the id cast to int.
        /// </summary>
        private string SetGameTypeName(long gameType)
        {
            GameDesign.TableListDesignTable _tableListDB = SingletonBase<DesignTableManager>.Instance.GetDesignTable<GameDesign.TableListDesignTable>();
            return _tableListDB.GetTableName((int)gameType);
        }

        /// <summary>
        /// Shortens a stake using integer division: Taiwan divides by 10000 and adds 萬, and other
        /// languages divide by 1000 and add K, so 25000 gives "2萬" or "25K".
        /// </summary>
        private string StakeValueConvertKorW(long stakeValue)
        {
            string _value = string.Empty;
           
            if (SingletonBase<Player>.Instance.PlayerSetting.Language == BuildLanguage.Taiwan)
            {
                _value = string.Format("{0}萬", stakeValue / 10000);
            }
            else 
            {
                _value = string.Format("{0}K", stakeValue / 1000);
            }
            // Values up to 5000 are shown in full, for example 5000 stays "5000".
            if (stakeValue <= 5000) {
                _value = stakeValue.ToString();
            }
   
            return _value;
        }
        #region Get Data Base

        /// <summary>
        /// Maps 1, 2 and 3 to the Facebook, Google and iOS good-rating messages; any other value,
        /// or a missing table, gives an empty string.
        /// </summary>
        private string GetAppraiseWebName(long gameType)
        {
            GameDesign.SysMsgDesignTable _db = SingletonBase<DesignTableManager>.Instance.GetDesignTable<GameDesign.SysMsgDesignTable>();
            if (_db == null)
            {
                return string.Empty;
            }
            switch (gameType)
            {
                case 1:
                    return _db.GetMsg((int)SysMsgID.FbGood);
                case 2:
                    return _db.GetMsg((int)SysMsgID.GoogleGood);
                case 3:
                    return _db.GetMsg((int)SysMsgID.IosGood);
            }
            return string.Empty;
        }
        #endregion
    }
}
