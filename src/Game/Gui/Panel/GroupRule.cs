/*
 * Shows a popup with rule text chosen by a system message id. Awake hooks up the close button and
 * hides the panel. OnOpenRule runs InitRule, which looks the text up in the system message design
 * table. If the result is empty, the panel is hidden again instead of showing a blank label.
 */
using UnityEngine;
using System.Collections;
using Game.Gui;
using Game.Gui.Panel;
using Game.Core;
using Game.Core.Common;
using Game.Common;
using Game.Core.Design;
using GameDesign = Game.Design.Table;

namespace Game.Gui.Panel
{
    public class GroupRule : MonoBehaviour
    {
        [SerializeField]
        private UILabel _detailLabel;
        [SerializeField]
        private GameObject _btnClose;

        private void Awake()
        {
            UIEventListener.Get(_btnClose).onClick = OnBtnCloseClick;
            gameObject.SetActive(false);
        }

        private void OnBtnCloseClick(GameObject btn)
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The object must already be active, because Unity does not start a coroutine on an
        /// inactive GameObject.
        /// </summary>
        public void OnOpenRule(SysMsgID id)
        {
            StartCoroutine(InitRule(id));
        }

        IEnumerator InitRule(SysMsgID id)
        {
            string detail = string.Empty;
            // Each of the four rule ids looks up the table by its own numeric value; any other id
            // only logs a message and leaves detail empty.
            switch (id)
            {
                case SysMsgID.FriendRankRule:
                    detail = SingletonBase<DesignTableManager>.Instance.GetDesignTable<GameDesign.SysMsgDesignTable>().GetMsg((int)id);
                    break;
                case SysMsgID.WorldRankRule:
                    detail = SingletonBase<DesignTableManager>.Instance.GetDesignTable<GameDesign.SysMsgDesignTable>().GetMsg((int)id);
                    break;
                case SysMsgID.SignRule:
                    detail = SingletonBase<DesignTableManager>.Instance.GetDesignTable<GameDesign.SysMsgDesignTable>().GetMsg((int)id);
                    break;
                case SysMsgID.DailyRankRule:
                    detail = SingletonBase<DesignTableManager>.Instance.GetDesignTable<GameDesign.SysMsgDesignTable>().GetMsg((int)id);
                    break;
                default:
                    Debug.Log("unkonw rule detail id:" + id);
                    break;
            }
            // Covers both an unknown id and a table entry that holds no text.
            if (detail == string.Empty)
            {
                gameObject.SetActive(false);
                yield break;
            }
            _detailLabel.text = detail;
        }
    }
}
