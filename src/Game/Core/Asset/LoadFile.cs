/*
 * Holds one queued request: the wanted type, its callback, and its arguments.
 */
using System;
using UnityEngine;
using Game.Core.Gui;
using Game.Core.Common;

namespace Game.Core.Asset
{
    internal sealed class LoadFile
    {
        public Type type;
        public AssetsAgent.CbHandleFileComplete cb;
        public object[] args;
    }
}
