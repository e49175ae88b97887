/*
 * Translates between the AssetType enum, file-extension strings and the runtime System.Type used
 * to represent loaded content. The three static methods share no state and can be called in any
 * order. The mappings are not exact inverses: several enum values share one extension or one Type,
 * so going from type to extension and back can return a different member. Extension lookup works
 * on substrings, so check order decides the result.
 */
namespace Game.Core.Asset {
    using System;
    using UnityEngine;

    public struct AssetTypeContol {
        /// <summary>
        /// Each case only overwrites the default, so any enum value not listed here (for example
        /// AudioClip, Scene, Bytes or Nil) yields ".unity3d".
        /// </summary>
        public static string AssetTypeToFileExt(AssetType type) {
            string ext = ".unity3d";
            switch(type) {
                case AssetType.Prefab: {
                        ext = ".prefab";
                        break;
                    }
                case AssetType.Mat: {
                        ext = ".mat";
                        break;
                    }
                // Both texture kinds map to ".png", and FileExtToAssetType maps ".png" back to
                // Texture only, so Texture2D does not survive the round trip.
                case AssetType.Texture:
                case AssetType.Texture2D: {
                        ext = ".png";
                        break;
                    }
                // DesignClass shares ".asset" with ScriptableObject and comes back as
                // ScriptableObject.
                case AssetType.DesignClass:
                case AssetType.ScriptableObject: {
                        ext = ".asset";
                        break;
                    }
                case AssetType.TextAsset: {
                        ext = ".json";
                        break;
                    }
                case AssetType.Ogg: {
                        ext = ".ogg";
                        break;
                    }
                case AssetType.Wav: {
                        ext = ".wav";
                        break;
                    }
                case AssetType.AssetBundleInfo: {
                        ext = ".abi";
                        break;
                    }
                case AssetType.Text: {
                        ext = ".txt";
                        break;
                    }
                case AssetType.AnimatorController: {
                        ext = ".controller";
                        break;
                    }
                case AssetType.AnimationClip: {
                        ext = ".anim";
                        break;
                    }
            }
            return ext;
        }

        /// <summary>
        /// Matches by substring anywhere in the name, not by the final suffix, and the first hit in
        /// this order wins. For example "ui.mat.prefab" returns Prefab because ".prefab" is tested
        /// before ".mat". A name with none of these fragments, including ".unity3d", gives Nil.
        /// </summary>
        public static AssetType FileExtToAssetType(string file) {
            if(file.Contains(".prefab")) {
                return AssetType.Prefab;
            }
            if(file.Contains(".mat")) {
                return AssetType.Mat;
            }
            if(file.Contains(".png")) {
                return AssetType.Texture;
            }
            if(file.Contains(".asset")) {
                return AssetType.ScriptableObject;
            }
            if(file.Contains(".json")) {
                return AssetType.TextAsset;
            }
            if(file.Contains(".ogg")) {
                return AssetType.Ogg;
            }
            if(file.Contains(".wav")) {
                return AssetType.Wav;
            }
            if(file.Contains(".abi")) {
                return AssetType.AssetBundleInfo;
            }
            if(file.Contains(".txt")) {
                return AssetType.Text;
            }
            if(file.Contains(".controller")) {
                return AssetType.AnimatorController;
            }
            // Tested last, after ".controller", so an ".anim" fragment only decides the result
            // when nothing earlier matched.
            if(file.Contains(".anim")) {
                return AssetType.AnimationClip;
            }
            return AssetType.Nil;
        }

        /// <summary>
        /// Returns null for Nil and for any enum value without a case. Text and Bytes map to plain
        /// .NET types (string, byte[]) rather than Unity object types, and Scene maps only to the
        /// base UnityEngine.Object.
        /// </summary>
        public static Type AssetTypeToRealType(AssetType type) {
            Type realType = null;
            switch(type) {
                case AssetType.Prefab: {
                        realType = typeof(GameObject);
                        break;
                    }
                case AssetType.Mat: {
                        realType = typeof(Material);
                        break;
                    }
                case AssetType.Texture: {
                        realType = typeof(Texture);
                        break;
                    }
                case AssetType.Texture2D: {
                        realType = typeof(Texture2D);
                        break;
                    }
                case AssetType.DesignClass:
                case AssetType.ScriptableObject: {
                        realType = typeof(ScriptableObject);
                        break;
                    }
                case AssetType.TextAsset: {
                        realType = typeof(TextAsset);
                        break;
                    }
                // Generic and format-specific audio values all resolve to the same AudioClip type.
                case AssetType.AudioClip:
                case AssetType.Ogg:
                case AssetType.Wav: {
                        realType = typeof(AudioClip);
                        break;
                    }
                case AssetType.AssetBundleInfo: {
                        realType = typeof(AssetBundleInfo);
                        break;
                    }
                case AssetType.Scene: {
                        realType = typeof(UnityEngine.Object);
                        break;
                    }
                case AssetType.Text: {
                        realType = typeof(string);
                        break;
                    }
                case AssetType.Bytes: {
                        realType = typeof(Byte[]);
                        break;
                    }
                case AssetType.Nil: {
                        realType = null;
                        break;
                    }
                case AssetType.AnimatorController: {
                        realType = typeof(RuntimeAnimatorController);
                        break;
                    }
                case AssetType.AnimationClip: {
                        realType = typeof(AnimationClip);
                        break;
                    }
            }
            return realType;
        }
    }
}
