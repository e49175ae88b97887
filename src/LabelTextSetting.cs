/*
 * On Awake, fills this object's UILabel with the system message at systemMsgIdIndex; without a
 * label it does nothing.
 */
using UnityEngine;
using Game.Common;

public class LabelTextSetting : MonoBehaviour {
    private UILabel _label;

    public int systemMsgIdIndex = 0;

	// Use this for initialization
	void Awake () {
        _label = this.transform.GetComponent<UILabel>();
        if (_label != null)
        {
            _label.text = SysMsg.GetMsgTextByIndex(systemMsgIdIndex);
        }
	}
}
