/*
 * Builds one label per BuildLanguage value inside a scrollable grid. When confirm is pressed, it
 * reports the enum value whose name matches the centred child and then hides itself. A scrollbar
 * listener shows an up or down arrow when the list is near either end.
 */
using Game.Common;
using Game.Core.Gui.Panel;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gui.Panel
{
    public class PanelLanguage : PanelBase
    {
        [SerializeField]
        UIScrollView _scrollView;
        [SerializeField]
        UISprite _upArrowSprite;
        [SerializeField]
        UISprite _downArrowSprite;
        [SerializeField]
        UIButton _btnConfirm;
        [SerializeField]
        UIGrid _grid;
        [SerializeField]
        GameObject _languageObject;

        #region PanelLanguageEvent
        public delegate void parseChoose(BuildLanguage choose);
        /// <summary>
        /// Set by the owner of the panel. It is invoked with the chosen language before the panel
        /// hides.
        /// </summary>
        public parseChoose onBtnConfirmClick;
        #endregion PanelLanguageEvent

        public PanelLanguage()
        {
        }

        protected override void OnPanelAwake()
        {
            // Replaces the onClick list instead of adding to it, so only this handler runs.
            _btnConfirm.onClick = new List<EventDelegate>() { new EventDelegate(OnBtnConFirmClick) };

            if (_scrollView.verticalScrollBar != null)
            {
                _scrollView.verticalScrollBar.onChange = new List<EventDelegate>() { new EventDelegate(OnScrollBarValueChange) };
            }

            foreach (BuildLanguage item in Enum.GetValues(typeof(BuildLanguage)))
            {
                GameObject languageObj = Instantiate(_languageObject) as GameObject;
                languageObj.transform.parent = _grid.transform;
                languageObj.transform.localScale = Vector3.one;
                // The object name is the enum name. The confirm handler depends on this to map the
                // centred child back to its enum value.
                languageObj.name = item.ToString();
                languageObj.GetComponent<UILabel>().text = item.ToString();
            }

            // The grid is repositioned only after all children exist, and then the scroll view is
            // reset to its start.
            _grid.Reposition();
            _scrollView.ResetPosition();
        }

        protected override void OnPanelStart()
        {
        }

        protected override void OnPanelEnable()
        {
        }

        protected override void OnPanelDisable()
        {
        }

        protected override void OnPanelUpdate()
        {
        }

        protected override void OnPanelDestroy()
        {
        }

        void OnBtnConFirmClick()
        {
            // With no subscriber or no UICenterOnChild, nothing is reported, but the panel still
            // closes below.
            if (onBtnConfirmClick != null && _scrollView.centerOnChild != null)
            {
                string name = _scrollView.centerOnChild.centeredObject.name;
                foreach (BuildLanguage item in Enum.GetValues(typeof(BuildLanguage)))
			    {
                    if (item.ToString() == name)
                    {
                        onBtnConfirmClick.Invoke(item);
                        break;
                    }
			    }
            }
            gameObject.SetActive(false);
        }

        void OnScrollBarValueChange()
        {

            float current = _scrollView.verticalScrollBar.value;
            // At 0.95 or above only the up arrow shows, and at 0.05 or below only the down arrow
            // shows. Anything in between hides both arrows.
            if (current >= 0.95)
            {
                _upArrowSprite.alpha = 1;
                _downArrowSprite.alpha = 0;
            }
            else if (current <= 0.05)
            {
                _upArrowSprite.alpha = 0;
                _downArrowSprite.alpha = 1;
            }
            else
            {
                _upArrowSprite.alpha = 0;
                _downArrowSprite.alpha = 0;
            }
        }
    }
}
