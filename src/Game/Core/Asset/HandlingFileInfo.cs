/*
 * Groups the load requests for one file package. It holds the addresses to fetch the package from,
 * whether it comes from local resources, and, per file name inside it, the type, callback and
 * arguments of each waiting request. DequeueFileName2LoadFiles then hands out the file names one
 * at a time.
 */
using System;
using System.Collections.Generic;

namespace Game.Core.Asset
{

    /// <summary>
    /// 封包处理信息
    /// </summary>
    
    sealed class HandlingFileInfo {

        public HandlingFileInfo(FileAddresses fileAddress, bool fromres) {
            _fileAddresses = fileAddress;
            _loadFromRes = fromres;
            // 添加文件名对应加载文件列表关系
            _fileName2LoadFile = new Dictionary<string, List<LoadFile>>();
        }

        ~HandlingFileInfo() {
            _fileAddresses = null;
            _fileName2LoadFile.Clear();
            _fileName2LoadFile = null;
        }

        public string Address {
            // This is the real address set on the FileAddresses, which stays null until
            // SetRealAddress is called.
            get { return _fileAddresses.RealAddress; }
        }

        public FileAddresses FileAddresses {
            get { return _fileAddresses; }
            set { _fileAddresses = value; }
        }

        public Dictionary<string, List<LoadFile>> FileName2LoadFile {
            get { return _fileName2LoadFile; }
        }

        public bool LoadFromRes {
            get { return _loadFromRes; }
        }

        /// <summary>
        /// 添加文件名对应的加载文件
        /// </summary>
        public void AddLoadFile(string fileName, Type type, AssetsAgent.CbHandleFileComplete cb, object[] args) {

            // Several requests for the same name share one list, so each keeps its own callback.
            if (!_fileName2LoadFile.ContainsKey(fileName)) {
                _fileName2LoadFile[fileName] = new List<LoadFile>();
            }

            LoadFile loadFile = new LoadFile();
            loadFile.type = type;
            loadFile.cb = cb;
            loadFile.args = args;
            _fileName2LoadFile[fileName].Add(loadFile);
        }

        /// <summary>
        /// 取出文件名对应的加载文件列表
        /// </summary>
        public KeyValuePair<string, List<LoadFile>> DequeueFileName2LoadFiles() {
            // Walks the names with a running index in the dictionary's key order. Once all names
            // are handed out, it returns a default pair with a null key and a null list.
            if (_idx < _fileName2LoadFile.Count) {
                List<string> nameList = new List<string>(_fileName2LoadFile.Keys);
                string name = nameList[_idx];
                ++_idx;
                return new KeyValuePair<string, List<LoadFile>>(name, _fileName2LoadFile[name]);
            }
            return new KeyValuePair<string, List<LoadFile>>();
        }
        
        // 所有待加载文件地址
        private FileAddresses _fileAddresses;
        // 文件名对应的加载文件
        private Dictionary<string, List<LoadFile>> _fileName2LoadFile;
        // 是否从资源管理器中加载文件
        private bool _loadFromRes;
        private int _idx;
    }
}
