/*
 * Wraps one account row of an NGUI list. Child 0 of the row is the delete button, child 1 the uid
 * label and child 2 the logo sprite, and the row itself is the select button. The constructor
 * caches these components and shows the uid, and the other methods toggle or move parts of the
 * row, destroy it, or detach its click handlers. Callers keep the delegates they add to the
 * buttons in BtnSelED and BtnDelED, so that ClearAllBtnEventDelegate can remove those same
 * instances.
 */
using Game.Core.Gui.Panel;
using UnityEngine;
using System.Collections.Generic;
using Game.Play;
using Game.Core.Common;
using Game.Core.TcpNet;
using TcpNet;

namespace Game.Account
{
    public sealed class AccItem
    {
        private UISprite _spriteLogo;
        private UILabel _labelUid;
        private UIButton _btnDel;
        private UIButton _btnSel;
        private GameObject _go;
        private int _index;
        private string _uid;

        public EventDelegate BtnSelED { get; set; }
        public EventDelegate BtnDelED { get; set; }
        public UIButton BtnSel
        {
            // The private setters have empty bodies, so these properties always return the values
            // fixed by the constructor.
            private set { }
            get { return _btnSel; }
        }
        public UIButton BtnDel
        {
            private set { }
            get { return _btnDel; }
        }
        public string Uid
        {
            private set { }
            get { return _uid; }
        }
        public int Index
        {
            private set { }
            get { return _index; }
        }

        /// <summary>
        /// The parameter _index hides the field, which is why this._index is used. _tag becomes
        /// both the stored uid and the label text. The row needs at least three children in the
        /// order described above, or GetChild throws.
        /// </summary>
        public AccItem(GameObject go, int _index, string _tag)
        {
            _spriteLogo = go.transform.GetChild(2).GetComponent<UISprite>();
            _labelUid = go.transform.GetChild(1).GetComponent<UILabel>();
            _btnDel = go.transform.GetChild(0).GetComponent<UIButton>();
            _btnSel = go.GetComponent<UIButton>();
            _go = go;
            this._index = _index;
            _uid = _tag;
            RefreshLableUid(_tag);
        }

        private void ChangeSpriteLogo(string spriteName)
        {
            _spriteLogo.spriteName = spriteName;
        }

        ~AccItem() { }

        public void HideGo()
        {
            _go.SetActive(false);
        }

        public void ShowGo()
        {
            _go.SetActive(true);
        }

        public void RefreshListLogo()
        {
        }

        public void RefreshLableUid(string _uid)
        {
            _labelUid.text = _uid;
        }

        public void BtnDelDisable()
        {
            // Deactivates the whole delete-button object rather than just its button component, so
            // the button is no longer drawn.
            _go.transform.GetChild(0).gameObject.SetActive(false);
        }
        public void SpriteLogoDisable()
        {
            _spriteLogo.enabled = false;
        }
        public void SpriteLogoEnable()
        {
            _spriteLogo.enabled = true;
        }

        public void AlignOtherLoginlabelCenter()
        {
            Vector3 pos = _go.transform.GetChild(1).gameObject.transform.localPosition;
            // Only the label's x is set, to 114 in its parent's local space; y and z are kept.
            _go.transform.GetChild(1).gameObject.transform.localPosition = new Vector3(114, pos.y, pos.z);
        }
        public void Destroy()
        {
            // Destroys the row GameObject. This wrapper still holds the reference afterwards.
            Object.Destroy(_go);
        }

        public void ClearAllBtnEventDelegate()
        {
            EventDelegate.Remove(BtnSel.onClick, BtnSelED);
            EventDelegate.Remove(BtnDel.onClick, BtnDelED);
        }

        public Transform GetGoTransform()
        {
            return _go.transform;
        }
    }

}
