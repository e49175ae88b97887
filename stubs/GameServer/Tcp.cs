// Game server stand-in (the real server is not rebuilt): the TCP side — frame, key packet, ciphers, sessions and messages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using TcpNet;

namespace GameServer
{
    /// <summary>A server message as FlashResponseBase reads it: u16 prt, the fixed fields, string lengths among them, string bodies at the end.</summary>
    public class Msg
    {
        readonly MemoryStream _fixed = new MemoryStream();
        readonly List<byte[]> _bodies = new List<byte[]>();

        public Msg(int prt) { U16(prt); }

        Msg Put(byte[] b) { _fixed.Write(b, 0, b.Length); return this; }
        public Msg U8(int v) { _fixed.WriteByte((byte)v); return this; }
        public Msg I16(int v) { return Put(BitConverter.GetBytes((short)v)); }
        public Msg U16(int v) { return Put(BitConverter.GetBytes((ushort)v)); }
        public Msg I32(int v) { return Put(BitConverter.GetBytes(v)); }
        public Msg U32(uint v) { return Put(BitConverter.GetBytes(v)); }
        public Msg I64(long v) { return Put(BitConverter.GetBytes(v)); }
        public Msg U64(ulong v) { return Put(BitConverter.GetBytes(v)); }
        public Msg F64(double v) { return Put(BitConverter.GetBytes(v)); }

        /// <summary>u16 byte length here, the UTF-8 body after the fixed fields (read back with readUTFBytes).</summary>
        public Msg Str(string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s ?? string.Empty);
            _bodies.Add(b);
            return U16(b.Length);
        }

        /// <summary>A string body alone, after the fixed fields in call order, for a message whose lengths stand in another order (written with U16).</summary>
        public Msg Body(string s)
        {
            _bodies.Add(Encoding.UTF8.GetBytes(s ?? string.Empty));
            return this;
        }

        /// <summary>u16 byte length and the UTF-8 bytes in place, for the few readers that read a string before the fields after it.</summary>
        public Msg Text(string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s ?? string.Empty);
            return U16(b.Length).Put(b);
        }

        public byte[] ToArray()
        {
            var all = new MemoryStream();
            _fixed.WriteTo(all);
            foreach (byte[] b in _bodies) all.Write(b, 0, b.Length);
            return all.ToArray();
        }
    }

    /// <summary>A client message as FlashRequestWithStr writes it: u16 cmd, u8 string count, the fixed fields
    /// (a string is a u32 index there), then count × u16 (bytes + 1) and the NUL-terminated strings.</summary>
    public class Req
    {
        readonly BinaryReader _r;
        string[] _strings;

        public Req(byte[] data)
        {
            _r = new BinaryReader(new MemoryStream(data));
            Cmd = _r.ReadUInt16();
            Count = _r.ReadByte();
        }

        public int Cmd { get; private set; }
        public int Count { get; private set; }
        public int U8() { return _r.ReadByte(); }
        public int I16() { return _r.ReadInt16(); }
        public int I32() { return _r.ReadInt32(); }
        public uint U32() { return _r.ReadUInt32(); }
        public double F64() { return _r.ReadDouble(); }
        /// <summary>The index a string field holds; Text(index) gives it once the fixed fields are read.</summary>
        public int Str() { return (int)_r.ReadUInt32(); }

        public string Text(int index)
        {
            if (_strings == null)
            {
                var lens = new int[Count];
                for (int i = 0; i < Count; i++) lens[i] = _r.ReadUInt16();
                _strings = new string[Count];
                for (int i = 0; i < Count; i++)
                    _strings[i] = Encoding.UTF8.GetString(_r.ReadBytes(lens[i])).TrimEnd('\0');
            }
            return _strings[index];
        }
    }

    /// <summary>One client connection: the key packet first, then frames both ways, each frame one message.</summary>
    public class Session
    {
        // FlashPacket's header constants (internal to the client): size XOR 0x2364, flag bit 0 = crypted.
        const int HEAD = 4, MAGIC = 0x2364, CRYPTED = 1;
        static int _nextNetId;

        readonly TcpClient _client;
        readonly NetworkStream _stream;
        readonly GameState _game;
        // The client encrypts with Crypt2 (rolling key) and decrypts with Crypt1: the server mirrors them.
        readonly Crypt2 _fromClient = new Crypt2();
        readonly Crypt1 _toClient = new Crypt1();

        public Session(TcpClient client, GameState game)
        {
            _client = client;
            _stream = client.GetStream();
            _game = game;
            NetId = (uint)Interlocked.Increment(ref _nextNetId);
            Port = ((IPEndPoint)client.Client.LocalEndPoint).Port;
        }

        public uint NetId { get; private set; }
        /// <summary>The server port the client came to.</summary>
        public int Port { get; private set; }
        public Account Account { get; set; }
        public int WebType { get; set; }

        public void Run()
        {
            _game.Joined(this);
            try
            {
                byte[] key = RandomNumberGenerator.GetBytes(16);
                var keyPkt = new MemoryStream();
                keyPkt.Write(BitConverter.GetBytes((uint)key.Length), 0, 4);
                keyPkt.Write(key, 0, key.Length);
                WriteFrame(keyPkt.ToArray(), false);
                _fromClient.setKey(key, 0, (uint)key.Length);
                _toClient.setKey(key, 0, (uint)key.Length);

                byte[] data;
                while ((data = ReadFrame()) != null)
                    _game.Dispatch(this, new Req(data));
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                _game.Left(this);
                _client.Close();
            }
        }

        public void Send(Msg msg)
        {
            try { WriteFrame(msg.ToArray(), true); }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        public void Close() { _client.Close(); }

        void WriteFrame(byte[] payload, bool crypt)
        {
            int len = payload.Length;
            if (crypt) _toClient.encrypt(payload, (uint)len);
            var frame = new byte[HEAD + len];
            frame[0] = (byte)(len ^ MAGIC);
            frame[1] = (byte)((len >> 8) ^ (MAGIC >> 8));
            frame[2] = (byte)(payload[0] ^ len);
            frame[3] = (byte)((crypt ? CRYPTED : 0) ^ len);
            payload.CopyTo(frame, HEAD);
            lock (_stream) _stream.Write(frame, 0, frame.Length);
        }

        byte[] ReadFrame()
        {
            byte[] head = ReadExact(HEAD);
            if (head == null) return null;
            int len = BitConverter.ToUInt16(head, 0) ^ MAGIC;
            byte[] payload = len > 0 ? ReadExact(len) : null;
            if (payload == null || payload[0] != (byte)(head[2] ^ len)) return null;
            if (((head[3] ^ len) & CRYPTED) != 0) _fromClient.decrypt(payload, (uint)len);
            return payload;
        }

        byte[] ReadExact(int n)
        {
            var buf = new byte[n];
            for (int got = 0, r; got < n; got += r)
                if ((r = _stream.Read(buf, got, n - got)) <= 0) return null;
            return buf;
        }
    }

    /// <summary>Accepts clients on one port and runs a session thread for each.</summary>
    public class TcpServer
    {
        readonly TcpListener _listener;
        readonly GameState _game;

        public TcpServer(int port, GameState game)
        {
            _game = game;
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    var session = new Session(_listener.AcceptTcpClient(), _game);
                    new Thread(session.Run) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        public void Stop() { _listener.Stop(); }
    }
}
