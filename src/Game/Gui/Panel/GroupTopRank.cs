/*
 * Widget references for one top-rank slot: head sprite, head texture and nickname label.
 */
using UnityEngine;

using Game.Common;
using Game.Design;
using Game.Play;
using Game.Play.Rank;

namespace Game.Gui.Panel
{
    public class GroupTopRank
    {
        public UISprite headicon;
        public UITexture headtexture;
        public UILabel nickName;
    }
}
