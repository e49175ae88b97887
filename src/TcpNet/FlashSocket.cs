/*
 * Runs a TCP client that frames outgoing data into packets and splits the bytes it receives back
 * into packets for an event callback. Connect waits up to two seconds for an asynchronous connect.
 * After that the owner calls Run repeatedly: each call flushes queued writes, reports socket
 * errors and drains reads. The first packet received is a key packet that seeds the encrypt and
 * decrypt objects. The incoming-packet handler then switches so that later packets reach onData.
 * Close tears down the socket and clears the buffers so Connect can run again.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Threading;

using Game.Core.Common;
using Game.Core.TcpNet;

namespace TcpNet
{
    public class FlashSocket
    {
        /// <summary>
        /// Receive buffer capacity. Bytes gather here until whole packets can be parsed out of
        /// them.
        /// </summary>
        public static int READ_BUF_SIZE = 64 * 1024;
        /// <summary>
        /// Upper bound on one batch of outgoing payloads.
        /// </summary>
        public static int MAX_PACKET_LEN = 65000;

        /// <summary>
        /// Appears only in error messages, and nothing here changes it from -1.
        /// </summary>
        private int _handle = -1;
        /// <summary>
        /// Queue of decoded payloads waiting for reciveHandler to dispatch.
        /// </summary>
        private FlashPacketBuffer _read_packet = new FlashPacketBuffer();
        private byte[] _read_buffer = new byte[READ_BUF_SIZE];

        /// <summary>
        /// Queue of payloads from Write(byte[]) waiting to be batched and framed.
        /// </summary>
        private FlashPacketBuffer _write_packet = new FlashPacketBuffer();
        /// <summary>
        /// Holds framed bytes the socket has not accepted yet: room for two full batches plus one
        /// byte.
        /// </summary>
        private byte[] _write_buffer = new byte[MAX_PACKET_LEN * 2 + 1];

        /// <summary>
        /// Starts as waitKeyPacket and is swapped to pushIncomingPacket once the key packet has
        /// been handled.
        /// </summary>
        private FlashSocket.fnIncomingPacket _fnIncomingPacket;

        private Socket _socket;
        private bool _bFirstPacket;

        private INetEvent _callback;

        /// <summary>
        /// These are static, so every FlashSocket instance shares them. Connect resets the event
        /// and the stored exception before each attempt, and connectCallback sets them.
        /// </summary>
        private static bool is_connection_successful = false;
        private static Exception socket_exception;
        private static ManualResetEvent TimeoutObject = new ManualResetEvent(false);

        public FlashSocket(INetEvent callback)
        {
            _callback = callback;
            _fnIncomingPacket = new FlashSocket.fnIncomingPacket(this.waitKeyPacket);
        }

        /// <summary>
        /// Number of valid bytes at the start of _read_buffer, a partial packet included.
        /// </summary>
        private int _read_offset;
        /// <summary>
        /// Number of framed bytes waiting at the start of _write_buffer.
        /// </summary>
        private int _write_offset;

        /// <summary>
        /// While true, Write(byte[]) drops its data instead of queueing it.
        /// </summary>
        private bool _stop_send = false;

        /// <summary>
        /// Must be assigned before the key packet arrives, or waitKeyPacket skips keying it; the
        /// same holds for deCrypt.
        /// </summary>
        private ICrypt _encrypt;
        public ICrypt enCrypt
        {
            set { _encrypt = value; }
        }

        private ICrypt _decrypt;
        public ICrypt deCrypt
        {
            set { _decrypt = value; }
        }
        #region  Base Method
        /// <summary>
        /// 從指定的socket 伺服器建立 遠端連接
        /// </summary>
        /// <param name="ip">指定IP</param>
        /// <param name="port">指定port</param>
        /// <returns></returns>
        public bool Connect(string ip, int port)
        {
            // Refuses while a socket exists; Close must clear it first.
            if (_socket != null)
                return false;

            // Only the empty string is rejected here. IPAddress.Parse throws on null or malformed
            // text rather than returning null.
            if (ip == string.Empty)
                return false;

            // Reset for each connection, so the next first packet is again treated as the key
            // packet.
            _bFirstPacket = false;
            _fnIncomingPacket = new FlashSocket.fnIncomingPacket(this.waitKeyPacket);

            IPAddress ipAddress = IPAddress.Parse(ip);
            IPEndPoint ipEndpoint = new IPEndPoint(ipAddress, port);

            if (ipAddress == null && GameConfig.DEBUG)
                UnityEngine.Debug.Log("ipAddress");

            if (ipEndpoint == null && GameConfig.DEBUG)
                UnityEngine.Debug.Log("ipEndpoint");

            Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            if (sock == null && _callback != null)
                _callback.onError("[Socket Error]: 無法開啟socket錯誤");
            
            if (GameConfig.DEBUG)
                UnityEngine.Debug.Log(string.Format("[Socket Log]: Socket.Connect({0}[{1}])", ip, port));

            // Resetting before BeginConnect stops a Set left over from an earlier attempt from
            // ending this wait early.
            TimeoutObject.Reset();
            socket_exception = null;
            sock.BeginConnect(ipEndpoint, new AsyncCallback(connectCallback), sock);

            // Waits at most 2000 ms for connectCallback. If the wait is signalled but the connect
            // failed, false is returned with no onError call.
            if (TimeoutObject.WaitOne(2000, false))
            {
                if (is_connection_successful) 
                {
                    _socket = sock;
                    if (_callback != null)
                        _callback.onConnected();

                    return true;
                }
            }
            else
            {
                // On timeout the pending socket is closed and the error reported, and _socket
                // stays null.
                sock.Close();
                if (_callback != null)
                    _callback.onError("[Socket Error]: TimeOut Exception");
            }

            return false;
        }

        /// <summary>
        /// Runs when the connect completes. The finally block always signals, so Connect's wait
        /// ends whether EndConnect succeeded or threw.
        /// </summary>
        private static void connectCallback(IAsyncResult asyncresult)
        {
            try
            {
                Socket socket = asyncresult.AsyncState as Socket;
                socket.EndConnect(asyncresult);
                is_connection_successful = true;
            }
            catch (Exception ex)
            {
                is_connection_successful = false;
                socket_exception = ex;
            }
            finally
            {
                TimeoutObject.Set();
            }
        }
        /// <summary>
        /// 執行響應 封包
        /// </summary>
        /// <returns></returns>
        public bool Run()
        {
            // Call once per tick. Every Poll uses a zero timeout, so nothing waits. A failed step
            // clears running, but the later steps still run in the same call.
            bool running = true;

            if (_socket == null)
                return false;

            if (!IsConnected())
                running = false;

            if (_socket.Poll(0, SelectMode.SelectWrite))
            {
                if (!HandleWrite())
                    running = false;
            }

            if (_socket.Poll(0, SelectMode.SelectError))
            {
                if (_callback != null)
                    _callback.onError("[Socket Error]: Socket Run() Error");
                
                running = false;
            }
            
            // HandleRead parses and dispatches every complete packet that can be read now before
            // returning.
            if (_socket.Poll(0, SelectMode.SelectRead))
            {
                if (!HandleRead())
                {
                    running = false;
                }
            }

            // Any failure turns on auto reconnect unless it is already on. The socket itself is
            // not closed here.
            if (!running && !SingletonBase<NetAgent>.Instance.AutoReconnect.IsReconnectEnable)
            {
                //Try Reconnect
                SingletonBase<NetAgent>.Instance.AutoReconnect.ReconnectEnable();
            }

            return running;
        }

        /// <summary>
        /// 封包寫入指定對象
        /// </summary>
        /// <param name="data"></param>
        /// <returns>0=false, 1=ture</returns>
        public int Write(byte[] data)
        {
            // While sending is stopped, the data is discarded and 0 returned; it is not kept for
            // later.
            if (_stop_send)
            {
                if (GameConfig.DEBUG)
                    UnityEngine.Debug.Log("[Socket Log]: 停止寫入封包");

                return 0;
            }

            // data starts with a 2-byte length in machine byte order, followed by that many
            // payload bytes. On little-endian hardware, {3,0,a,b,c} queues {a,b,c}.
            ushort length = BitConverter.ToUInt16(data, 0);

            byte[] bytePacket = new byte[length];
            Array.Copy(data, 2, bytePacket, 0, length);

            _write_packet.put(bytePacket);
            
            // A send is attempted at once. A result of 0 (nothing sent, or the send would block)
            // leaves the data buffered for Run to flush.
            if (this.Write() == -1)
            {
                if (_callback != null)
                    _callback.onError("[Socket Error]: " + _handle.ToString());

                return 0;
            }

            return 1;
        }

        /// <summary>
        /// 關閉連線 并 釋放資源
        /// </summary>
        public void Close()
        {
            if (_socket != null)
            {
                if (IsConnected())
                {
                    // Shutting down the send side first lets the peer see the end of the stream.
                    // Bytes still available are then read into _read_buffer, and they are
                    // discarded when _read_offset is cleared below.
                    _socket.Shutdown(SocketShutdown.Send);
                    while (_socket.Available > 0)
                    {
                        SocketError error;

                        // If the buffer is already full, the requested size is 0, so Receive
                        // returns 0 and the loop ends.
                        int cbRet = _socket.Receive(_read_buffer, _read_offset, (FlashSocket.READ_BUF_SIZE - _read_offset), SocketFlags.None, out error);

                        if (cbRet < 0 || cbRet == 0)
                        {
                            break;
                        }
                        else
                        {
                            _read_offset += cbRet;
                        }
                    }
                    if (IsConnected())
                    {
                        _socket.Shutdown(SocketShutdown.Receive);
                    }
                }

                _socket.Close();
                _socket = null;
            }
            
            // State is cleared even when there was no socket, so Connect can run again. The
            // key-exchange delegate is reset by Connect.
            _read_packet.clear();
            _read_offset = 0;

            _write_packet.clear();
            _write_offset = 0;

            _stop_send = false;
        }

        /// <summary>
        /// 傳回是否收到第一個大封包
        /// </summary>
        /// <returns></returns>
        public bool HaveFirstPacket()
        {
            // True once any packet, the key packet included, has been parsed since the last
            // Connect.
            return _bFirstPacket;
        }
        /// <summary>
        /// 返回是否連線
        /// </summary>
        /// <returns></returns>
        public bool IsConnected()
        {
            // The socket counts as closed when it polls readable yet has 0 bytes available (the
            // peer has shut down) or when Connected is false. && binds before ||.
            if (_socket == null)
                return false;

            //_socket.Poll(0, SelectMode) 表示 這個攔網子目前是否可以寫入/讀取 OR 有無錯誤發生 
            //判斷有沒有收到資料， 來表示斷線沒
            if (_socket.Poll(0, SelectMode.SelectRead) && _socket.Available == 0 || _socket.Connected == false)
                return false;

            return true;
        }
        /// <summary>
        /// 啟動停止傳送功能
        /// </summary>
        public void EnableStopSend(bool bEnable)
        {
            // Close also sets this back to false.
            _stop_send = bEnable;
        }
        #endregion

        #region  Read  Send  方法(Private)
        /// <summary>
        /// 讀取封包 -> 使用server接收後回送
        /// </summary>
        /// <returns></returns>
        private bool HandleRead()
        {
            int nSize;
            // Each round dispatches the queued payloads before reading again, so a backlog larger
            // than the buffer is worked through across several receives in one call.
            while ((nSize = this.collectResponese()) > 0)
            {
                this.reciveHandler();
            }

            // A negative code means -1 (closed) or -2 (read or parse error). collectResponese has
            // already reported it, and it is reported again here.
            if (nSize < 0)
            {
                if (_callback != null)
                    _callback.onError("[Socket Error]: couldn't read data(Responese =" + nSize + ")");

                return false;
            }

            return true;
        }
        /// <summary>
        /// 接收從Sever端過來的封包
        /// </summary>
        /// <returns></returns>
        private int collectResponese()
        {
            // Returns how many payloads it queued, 0 when there is nothing to do or only a partial
            // packet, or a negative error code.
            if (_socket == null)
                return 0;

            if (_socket.Available <= 0)
                return 0;

            // New bytes are appended after any partial packet kept from the previous call.
            if (FlashSocket.READ_BUF_SIZE - _read_offset > 0)
            {
                SocketError error;
                int cbRet = _socket.Receive(_read_buffer, _read_offset, (FlashSocket.READ_BUF_SIZE - _read_offset), SocketFlags.None, out error);

                if (cbRet < 0)
                {
                    if (error == SocketError.WouldBlock ||
                        error == SocketError.IOPending)
                    {
                        return 0;
                    }
                    else
                    {
                        if (_callback != null)
                            _callback.onError("[Socket error]: read(errno = " + error.ToString() + ")");

                        return -2;
                    }
                }
                else
                    if (cbRet == 0)
                {
                    // A zero-byte read after Available reported data is treated as the peer
                    // closing the connection.
                    if (_callback != null)
                        _callback.onError("[Socket error]: Connection Closed");

                    return -1;
                }
                else
                {
                    _read_offset += cbRet;
                }
            }

            //信息流的位置
            int nProcess = 0;
            // Fewer bytes than a header: wait for more data.
            if (_read_offset < FlashPacket.PACKET_HEAD_SIZE)
            {
                return 0;
            }

            int nRetPacketNum = 0;
            // Parses packets one after another, starting at nProcess inside the first _read_offset
            // bytes and decrypting with _decrypt.
            while (_read_offset - nProcess > FlashPacket.PACKET_HEAD_SIZE)
            {
                FlashPacket packet = new FlashPacket(_read_buffer, _read_offset, nProcess, _decrypt);
                // A negative code is a fatal parse error. A code of 1 means the packet is
                // incomplete, so parsing stops and its bytes stay buffered. Any other code means a
                // whole packet.
                int err = packet.GetReadErrorCode();
                if (err < 0)
                {
                    if (_callback != null)
                        _callback.onError("[Socket Error]: " + _handle + " couldn't read data(error_code=" + err + ")");

                    return -2;
                }
                else if (err == 1)
                {
                    break;
                }
                else
                {
                    _bFirstPacket = true;
                    byte[] buffer = packet.GetData();
                    int dwCmdSize = buffer.Length;
                    // Moves past the whole packet, header included, not just its payload.
                    nProcess += packet.GetPacketSize();

                    // For any payload of up to 65535 bytes the ushort cast equals dwCmdSize, so
                    // one pass queues it. For example, 1200 becomes 0 after one pass.
                    do
                    {
                        // If the queue rejects the payload, the error is reported and parsing goes
                        // on with the next packet.
                        if (_read_packet.put(buffer) == 0)
                        {
                            if (_callback != null)
                                _callback.onError("[Socket Error]: " + _handle + " Queue full or out of resource");

                            break;
                        }
                        nRetPacketNum++;

                        ushort packSize = (ushort)dwCmdSize;
                        dwCmdSize -= packSize;
                    } while (dwCmdSize > 0);
                }
            }

            // Unconsumed bytes move to the front of the buffer. For example, _read_offset 100 with
            // 80 processed copies bytes 80..99 to 0..19 and leaves _read_offset at 20.
            if (nProcess > 0)
            {
                int nLeftSize = _read_offset - nProcess;

                if (nLeftSize > 0)
                {
                    byte[] remainder = new byte[nLeftSize];
                    Array.Copy(_read_buffer, nProcess, remainder, 0, nLeftSize);
                    Array.Copy(remainder, _read_buffer, nLeftSize);

                    if (GameConfig.DEBUG)
                        UnityEngine.Debug.Log("[Socket Log]: _read_buffer剩下的資料長度: " + nLeftSize.ToString());
                }

                _read_offset -= nProcess;

                return nRetPacketNum;
            }

            return 0;
        }

        private void reciveHandler()
        {
            int nSize;
            byte[] buffer;

            // Pops each payload only after its handler returns. The key handler swaps
            // _fnIncomingPacket, so the very next payload already goes to the new handler.
            while ((buffer = _read_packet.getTop(out nSize)) != null)
            {
                _fnIncomingPacket(buffer, nSize);
                _read_packet.getPop();
            }
        }

        public void waitKeyPacket(byte[] buffer, int size)
        {
            // The first four bytes give a uint that both ciphers' setKey receive, along with the
            // buffer and 4u.
            uint key = BitConverter.ToUInt32(buffer, 0);
            
            if (_encrypt != null)
                _encrypt.setKey(buffer, 4u, key);

            if (_decrypt != null)
                _decrypt.setKey(buffer, 4u, key);

            // From here on payloads go to onData; the key packet itself is never passed to onData.
            _fnIncomingPacket = new FlashSocket.fnIncomingPacket(this.pushIncomingPacket);

            if (_callback != null)
                _callback.onFirstPacket();
        }

        public void pushIncomingPacket(byte[] buf, int size)
        {
            // Wraps each payload and its size for the callback.
            if (_callback != null)
                _callback.onData(new FlashResponseBase(ref buf, size));
        }

        private bool HandleWrite()
        {
            // Only -1 counts as failure; 0 (nothing to send, or the send would block) keeps the
            // socket running.
            int ret = this.Write();
            if (ret == -1)
            {
                if (_callback != null)
                    _callback.onError("[Socket Error]: couldn't write data");

                return false;
            }

            return true;
        }

        private int Write()
        {
            int size;
            // With an empty queue nothing is sent, including bytes left in _write_buffer by an
            // earlier partial send.
            byte[] packet = _write_packet.getTop(out size);
            if (packet == null)
            {
                return 0;
            }

            // A new batch is built only while the buffered frames plus one header stay below
            // MAX_PACKET_LEN.
            if (_write_offset + FlashPacket.PACKET_HEAD_SIZE < FlashSocket.MAX_PACKET_LEN && !_write_packet.isEmpty())
            {
                byte[] buf = new byte[FlashSocket.MAX_PACKET_LEN + 1];
                int nRetSize = 0;

                // Counts the bytes already buffered plus one header, then grows by each payload
                // packed into buf.
                int nProcess = _write_offset + FlashPacket.PACKET_HEAD_SIZE;
                while (nProcess < FlashSocket.MAX_PACKET_LEN)
                {
                    if (nProcess + _write_packet.getLen() >= FlashSocket.MAX_PACKET_LEN)
                    {
                        break;
                    }

                    int nSize = 0;
                    byte[] pPacket = _write_packet.getTop(out nSize);
                    if (pPacket == null)
                    {
                        break;
                    }

                    Array.Copy(pPacket, 0, buf, nRetSize, nSize);
                    _write_packet.getPop();

                    nRetSize += nSize;
                    nProcess += nSize;
                }

                if (nRetSize >= FlashSocket.MAX_PACKET_LEN)
                {
                    if (_callback != null)
                        _callback.onError("Write() nSize(" + nRetSize + ") > MAX_PACKET_LEN(65000)");
                }

                if (nRetSize > 0)
                {
                    byte[] pHeadedBuffer;
                    // The packed payloads become one framed packet, encrypted with _encrypt, and
                    // are appended after any frames still waiting in _write_buffer.
                    FlashPacket packet1 = new FlashPacket(buf, (ushort)nRetSize, _encrypt, out pHeadedBuffer);
                    pHeadedBuffer.CopyTo(_write_buffer, _write_offset);
                    _write_offset += pHeadedBuffer.Length;
                }
            }

            if (_write_offset > 0)
            {
                SocketError error;
                // Tries to send everything buffered. A partial send keeps the unsent tail for the
                // next call.
                int cbRet = _socket.Send(_write_buffer, 0, _write_offset, SocketFlags.None, out error);
                if (cbRet < 0)
                {
                    if (error == SocketError.WouldBlock ||
                        error == SocketError.IOPending)
                    {
                        return 0;
                    }
                    else
                    {
                        if (_callback != null)
                            _callback.onError("[Socket Error]: send(errno = " + error.ToString() + ")");

                        return -1;
                    }
                }
                else
                    if (cbRet == 0)
                    {
                        return 0;
                    }

                // For example, 500 buffered and 320 sent moves bytes 320..499 to the front and
                // leaves _write_offset at 180.
                int nLeftSize = _write_offset - cbRet;
                if (nLeftSize > 0)
                {
                    byte[] remainder = new byte[nLeftSize];
                    Array.Copy(_write_buffer, cbRet, remainder, 0, nLeftSize);
                    Array.Copy(remainder, _write_buffer, nLeftSize);

                    _write_offset -= cbRet;

                    if (GameConfig.DEBUG)
                        UnityEngine.Debug.Log("[Socket Log]: _write_buffer剩下的資料長度: " + nLeftSize.ToString());
                }
                else
                {
                    _write_offset = 0;
                }

                // Returns the number of bytes sent. Callers treat any value other than -1 as
                // success.
                return cbRet;
            }

            return 0;
        }
        #endregion

        /// <summary>
        /// Signature of the handler that receives each parsed payload and its size.
        /// </summary>
        public delegate void fnIncomingPacket(byte[] pBuf, int nSize);
    }
}
