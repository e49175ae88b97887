/*
 * Wraps one table-list button GameObject. It holds the button's lock, level, region and background
 * widgets, plus the play group and area that TableListDesignTable gives its index. The constructor
 * requires the object's first five children to carry, in this order, a lock UISprite, a level
 * UILabel, a region UILabel, a region UISprite and a background UISprite. The object itself must
 * carry a UIButton. The Switch and Change methods then update those widgets.
 */
using Game.Core.Common;
using Game.Design.Table;
using UnityEngine;

namespace Game.Table
{
	public sealed class TableListItem
	{
        // 该桌子上是否已打开解锁图标
		private UISprite spriteLock;

        // 该桌子的lv标记
		private UILabel labelLv;

        // 该桌子地区不同而显示的标签
		private UILabel labelRegion;

        // 该桌子地区的场景
		private UISprite spriteRegion;

        // 该桌子的背景
		private UISprite spriteBackground;

        // 该桌子的itemIndex
		private int itemIndex;

        // 该桌子的玩法设定
		private int playGameGroup;
		
        // 该桌子的地区设定
        private int playGameArea;

        private UIButton uiBtnComponent;

	    public TableListItem(GameObject go, int itemIdx)
        {
            TableListDesignTable designTable = 
                SingletonBase<Core.Design.DesignTableManager>.Instance.GetDesignTable<TableListDesignTable>();

            spriteLock = go.transform.GetChild(0).GetComponent<UISprite>();
            labelLv =  go.transform.GetChild(1).GetComponent<UILabel>();
            labelRegion = go.transform.GetChild(2).GetComponent<UILabel>();
            spriteRegion = go.transform.GetChild(3).GetComponent<UISprite>();
            spriteBackground = go.transform.GetChild(4).GetComponent<UISprite>();

            itemIndex = itemIdx;
            // Group and area are read once here and kept as plain ints.
            playGameGroup = designTable.GetTablePlayGroup(ItemIndex);
            playGameArea = designTable.GetTablePlayArea(ItemIndex);

            uiBtnComponent = go.transform.GetComponent<UIButton>();
        }
        /// <summary>
        /// The private setters are empty, so these values come only from the constructor.
        /// </summary>
        public int ItemIndex{get { return itemIndex; } private set{}}
        public int PlayGameGroup { get { return playGameGroup; } private set{} }
        public int PlayGameArea { get { return playGameArea; } private set{} }
        public UIButton UIBtnComponent{get { return uiBtnComponent; } private set{}}
        /// <summary>
        /// Both lock kinds share spriteLock. Turning the plain lock on also disables press scaling,
        /// and turning it off enables it again.
        /// </summary>
        public void SwitchLockSprite(bool switchOn)
        {
            spriteLock.spriteName = "btnT_listLOCK";
			spriteLock.enabled = switchOn ? true : false;
            if(switchOn)
            {
                uiBtnComponent.PressScaleDisable();
            }
            else
            {
                uiBtnComponent.PressScaleEnable();
            }
        }
        /// <summary>
        /// The gold lock shows its sprite but keeps press scaling enabled, unlike the plain lock.
        /// </summary>
        public void SwitchGoldLockSprite()
        {
            spriteLock.spriteName = "btnT_listLOCK_money";
            spriteLock.enabled = true;
            uiBtnComponent.PressScaleEnable();
        }
		public void ChangeTableItmeRegionSprite(string spriteName)
		{
			spriteRegion.spriteName = spriteName;
		}
		public void ChangeTableItemBackgroundSprite(string spriteName)
		{
			spriteBackground.spriteName = spriteName;
		}
		public void ChangleTableItemLv(string labelLv)
		{
			this.labelLv.text = labelLv;
		}
		public void ChangeTableItemRegionName(string labelRegion)
		{
			this.labelRegion.text = labelRegion;
		}
    }
}
