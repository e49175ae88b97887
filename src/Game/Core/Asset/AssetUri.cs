/*
 * Holds the fixed location of one asset: an address, a file name, the expected System.Type and an
 * optional extension. All four values are set once by a constructor and exposed only through
 * read-only properties.
 */
namespace Game.Core.Asset {
    using System;
    using UnityEngine;

    [Serializable]
    public class AssetUri {
        private string _address;

        private string _fileName;

        private Type _type;

        private string _fileExt;

        /// <summary>
        /// The extension defaults to an empty string, not null.
        /// </summary>
        public AssetUri(string address, string filename, Type type) {
            this._address = address;
            this._fileName = filename;
            this._type = type;
            this._fileExt = string.Empty;
        }

        public AssetUri(string address, string filename, Type type, string ext) {
            this._address = address;
            this._fileName = filename;
            this._type = type;
            this._fileExt = ext;
        }

        public string Address {
            get {
                return this._address;
            }
        }

        public string FileName {
            get {
                return this._fileName;
            }
        }

        public Type FileType {
            get {
                return this._type;
            }
        }

        public string FileExt {
            get {
                return this._fileExt;
            }
        }

        /// <summary>
        /// The extension is left out, so two instances differing only in FileExt give the same
        /// text. Example: Address "ui", FileName "btn", type GameObject gives
        /// "ui_btn_UnityEngine.GameObject"; a null type leaves the last part empty.
        /// </summary>
        public override string ToString() {
            return string.Format("{0}_{1}_{2}", this.Address, this.FileName, this.FileType);
        }
    }
}
