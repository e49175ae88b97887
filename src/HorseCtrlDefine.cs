/*
 * One slash-separated path of eleven hierarchy names, the form Transform.Find takes; each name
 * must match exactly, spaces included.
 */
using UnityEngine;

public static class HorseCtrlDefine
{
    public const string HORSE_HEAD_ROAD = "Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 Neck1/Bip001 Neck2/Bip001 Neck3/Bip001 Head/hp_top";
}
