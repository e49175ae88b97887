/*
 * Edits player settings: on/off check boxes plus music and sound effect volumes, all stored in
 * Player.Instance.PlayerSetting. At awake each check box's tick child is set from the settings
 * dictionary keyed by its array index, and missing keys are added as true. Sliders are loaded on
 * each enable, changes are written back as they happen, and the settings are sent to the server
 * when the panel is disabled.
 */
using UnityEngine;
using Game.Core.Common;
using Game.Play;
using Game.Core.Gui.Panel;
using Game.Core.Extension;
using Game.Core.Scene;
using Game.Core.Util;
using Game.Option.Setting;

namespace Game.Gui.Panel
{
    public class PanelSetting : PanelBase
    {

        public GameObject BtnClose;
        /// <summary>
        /// Each button's first child is its tick mark, and that child's active state is the on/off
        /// value.
        /// </summary>
        public GameObject[] BtnCheckBox;
        public UISlider MusicVolume;
        public UISlider SoundEffVol;


        protected override void OnPanelAwake()
        {
            for (int i = 0; i < BtnCheckBox.Length; i++)
            {
                if (BtnCheckBox[i] == null)
                {
                    // Null entries are skipped but keep their index, so later buttons still map to
                    // their own array position.
                    continue;
                }
                BtnCheckBox[i].GetAddComponent<UIEventListener>();
                UIEventListener.Get(BtnCheckBox[i]).onClick = OnBtnCheckClick;
                // A key already present sets the tick; a missing key is added as true and the tick
                // is left as placed in the scene.
                if (Player.Instance.PlayerSetting.GetSetting().ContainsKey(i))
                {
                    BtnCheckBox[i].transform.GetChild(0).gameObject.SetActive(Player.Instance.PlayerSetting.GetSetting()[i]);
                }
                else
                {
                    Player.Instance.PlayerSetting.GetSetting().Add(i, true);
                }
            }
            UIEventListener.Get(BtnClose).onClick = OnBtnCloseClick;

        }

        protected override void OnPanelStart()
        {

        }

        protected override void OnPanelUpdate()
        {

        }

        protected override void OnPanelEnable()
        {
            MusicVolume.value = Player.Instance.PlayerSetting.MusicVolume;
            SoundEffVol.value = Player.Instance.PlayerSetting.SoundEffectVolume;
        }

        protected override void OnPanelDisable()
        {
            // Saving happens on every disable, so all changes made while the panel was open go out
            // together.
            Player.Instance.PlayerSetting.SaveSetting2Server();
        }

        protected override void OnPanelDestroy()
        {

        }


        public void OnMusicValueChange(float _value)
        {
            Player.Instance.PlayerSetting.MusicVolume = _value;
            // Music changes also reach the bet panel's gamble sound at once when that panel
            // exists; sound effect changes are only stored.
            if (PanelManager.Instance.PanelIsExist("panel_bet"))
            {
                PanelManager.Instance.GetPanel<PanelBetUICtrl>("panel_bet")._gambleSound.ChangeMusicVolume(_value);
            }
        }

        public void OnSoundEffVolChange(float _value)
        {
            Player.Instance.PlayerSetting.SoundEffectVolume = _value;
        }


        private void OnBtnCloseClick(GameObject btn)
        {
            SceneManager.Instance.CurScene.Switch2SubScene("option");
        }

        private void OnBtnCheckClick(GameObject btn)
        {
            // Toggles the tick by flipping child 0's activeInHierarchy state.
            if (!btn.transform.GetChild(0).gameObject.activeInHierarchy)
            {
                btn.transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                btn.transform.GetChild(0).gameObject.SetActive(false);
            }

            // Writes use the button's SettingBtnType value as the key while OnPanelAwake reads by
            // array index, so the two agree only when each button's setting equals its index; keys
            // not already present are left unchanged.
            if (Player.Instance.PlayerSetting.GetSetting().ContainsKey((int)btn.GetComponent<SettingBtnType>().setting))
            {
                Player.Instance.PlayerSetting.GetSetting()[(int)btn.GetComponent<SettingBtnType>().setting] = btn.transform.GetChild(0).gameObject.activeInHierarchy;
            }
        }
    }
}
