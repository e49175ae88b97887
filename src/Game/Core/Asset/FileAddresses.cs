using System;
using System.Collections.Generic;

namespace Game.Core.Asset
{

    /// <summary>
    /// 文件路径集合
    /// 管理资源RESTful URL
    /// </summary>
    
    sealed class FileAddresses {

        public FileAddresses()
        {
        }

        /// <summary>
        /// Finalizer; it only empties managed state and releases no native resources.
        /// </summary>
        ~FileAddresses() {
            _addresses.Clear();
            _index = 0;
        }

        public int FileAddressesCount {
            get { return _addresses.Count; }
        }
    
        public int NeedLoadCount {
            get { return _addresses.Count - _index; }
        }

        public string RealAddress {
            get { return _realAddress; }
        }

        /// <summary>
        /// 是否包含地址
        /// </summary>
        public bool Contains(string address) {

            if (_realAddress == address) {
                return true;
            }

            return _addresses.Contains(address);
        }

        /// <summary>
        /// 优先设置真正地址
        /// </summary>
        public void SetRealAddress(string address) {
            _realAddress = address;
            _addresses.Add(address);
        }

        /// <summary>
        /// 添加地址
        /// </summary>
        public void EnqueueAddress(string address) {

            if (!_addresses.Contains(address)) {
                // A new address goes just before the last entry, so the real address stays last
                // once it is set, unless that slot was already dequeued; then it goes at the
                // current index. With a list of [A, R], enqueuing B gives [A, B, R]. On an empty
                // list it goes at index 0.
                _addresses.Insert(Math.Max(_index, _addresses.Count == 0 ? 0 : _addresses.Count - 1), address);
            }
        }

        /// <summary>
        /// 获取当前需要加载的地址 
        /// </summary>
        public string DequeueAddress() {
            // Each address is handed out once in insertion order. Once all of them are consumed,
            // this returns an empty string rather than null.
            if (_addresses.Count > 0 && _index < _addresses.Count) {
                string address = _addresses[_index];
                ++_index;
                return address;
            }
            return string.Empty;
        }

        private string _realAddress;
        private List<string> _addresses = new List<string>();
        private int _index;
    }
}
