/*
 * Seventeen members with implicit values 0 to 16 in source order, e.g. Wav is 16; inserting or
 * reordering one renumbers every later member.
 */
namespace Game.Core.Asset
{
    public enum AssetType
    {
        // Developer define
        AnimatorController,
        AnimationClip,
        AudioClip,
        AssetBundleInfo,
        Bytes,
        DesignClass,
        Mat,
        Nil,
        Ogg,
        Prefab,
        Scene,
        ScriptableObject,
        Text,
        Texture,
        Texture2D,
        TextAsset,
        Wav,
    }
}
