/// <summary>
/// Bulletin page1.
/// 跑马灯界面
/// 对应界面为OtherPanel 跑马灯界面
/// </summary>


using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.Core.Design;
using Game.Design.Table;
using Game.Design;
using Game.Core.Common;
using Game.Core.Scene;
using Game.Play;

namespace Game.Option.Bulletin
{
    public class BulletinPage1 : MonoBehaviour
    {

        [SerializeField]
        UILabel describe;

        #region 生命周期

        /// <summary>
        /// Rebuilds the text from scratch on each enable. Each bulletin ID held by the player is
        /// looked up in the bulletin design table and appended, and then ResizeCollider is started.
        /// </summary>
        void OnEnable()
        {
            ResetText();
            List<int> ls = Player.Instance.PlayerBulletin.GetBulletins();
            for (int i = 0;i<ls.Count;i++ )
            {
                string str = SingletonBase<DesignTableManager>.Instance.GetDesignTable<BulletinDesignTable>().GetBulletinDescribe(ls[i]);
                // SetText ends the line and EnterText adds one more newline, so bulletins are
                // separated by an empty line.
                SetText(str);
                EnterText();
            }
            StartCoroutine("ResizeCollider");
        }
        #endregion

        #region 方法
        //附上文字
        void SetText(string _str)
        {
            describe.text += _str;
            describe.text += "\n";
        }

        //换行
        void EnterText()
        {
            describe.text += "\n";
        }

        void ResetText()
        {
            describe.text = string.Empty;
        }

        /// <summary>
        /// Waits one second, then calls ResizeCollider every 0.2 s for as long as the label is
        /// taller than its BoxCollider.
        /// </summary>
        IEnumerator ResizeCollider()
        {
            yield return new WaitForSeconds(1);
            while (describe.height > describe.GetComponent<BoxCollider>().size.y)
            {
                describe.ResizeCollider();
                yield return new WaitForSeconds(0.2f);
            }
        }
        #endregion

    }
}
