/*
 * Provides a repeating-key XOR cipher (Crypt1), a variant that shifts its key after every use
 * (Crypt2), single-packet framing with a four-byte XOR-masked header (FlashPacket), and a FIFO of
 * byte arrays (FlashPacketBuffer). On the sending side a FlashPacket encrypts a body and puts the
 * header in front of it. On the receiving side it checks the header at an offset in the read
 * buffer, reports whether more bytes are needed, and decrypts the body. Because Crypt2 changes its
 * key, both ends stay in step only if packets pass through in the same order with the same
 * lengths.
 */
namespace TcpNet
{
    using UnityEngine;
    using System.Collections;
    using System.IO;
    using System;
    using System.Net.Sockets;
    using System.Collections.Generic;

    public class Crypt1 : ICrypt
    {
        protected MemoryStream _key;
        public Crypt1()
        {
            _key = new MemoryStream();
        }
        public virtual void setKey(MemoryStream buffer, uint offset, uint size)
        {
            // Writes from position 0 without shortening the stream, so the key length becomes the
            // longest size ever set.
            _key.Seek(0, SeekOrigin.Begin);
            _key.Write(buffer.ToArray(), (int)offset, (int)size);
        }

        public virtual void setKey(byte[] buffer, uint offset, uint size)
        {
            _key.Seek(0, SeekOrigin.Begin);
            _key.Write(buffer, (int)offset, (int)size);
        }

        /// <summary>
        /// XORs the first len bytes with the key repeated from its start. Example: a 3-byte key and
        /// len 5 use k0 k1 k2 k0 k1. The result is written back from offset 0, and an empty key
        /// leaves the data unchanged.
        /// </summary>
        public virtual void encrypt(MemoryStream data, uint len)
        {
            int nkeyLen = (int)_key.Length;
            if (nkeyLen == 0)
            {
                return;
            }

            int index = 0;
            Byte[] dataArray = data.ToArray();
            Byte[] keyArray = _key.ToArray();
            for (int i = 0; i < len; i++)
            {
                dataArray[i] = (Byte)(dataArray[i] ^ keyArray[index++]);
                if (index >= nkeyLen)
                {
                    index = 0;
                }
            }

            data.Seek(0, SeekOrigin.Begin);
            data.Write(dataArray, 0, (int)len);
        }

        public virtual void encrypt(Byte[] bData, uint len)
        {
            int nkeyLen = (int)_key.Length;
            if (nkeyLen == 0)
            {
                return;
            }

            int index = 0;
            Byte[] keyArray = _key.ToArray();
            for (int i = 0; i < len; i++)
            {
                bData[i] = (Byte)(bData[i] ^ keyArray[index++]);
                if (index >= nkeyLen)
                {
                    index = 0;
                }
            }
        }

        public virtual void decrypt(MemoryStream data, uint len)
        {
            // XOR undoes itself, so decrypting is the same operation as encrypting.
            encrypt(data, len);
        }

        public virtual void decrypt(Byte[] bData, uint len)
        {
            encrypt(bData, len);
        }
    };

    /// <summary>
    /// After each use, every key byte is raised by the low byte of len, wrapping at 256. Example:
    /// 0xF0 after a 0x120-byte packet becomes 0x10.
    /// </summary>
    public class Crypt2 : Crypt1
    {
        public Crypt2()
        {
        }

        public override void encrypt(MemoryStream data, uint len)
        {
            base.encrypt(data, len);

            advanceKey(len);
        }

        public override void decrypt(MemoryStream data, uint len)
        {
            // The base XOR serves both directions; the key then advances the same way as for
            // encrypt.
            base.encrypt(data, len);

            advanceKey(len);
        }

        public override void encrypt(Byte[] bData, uint len)
        {
            base.encrypt(bData, len);

            advanceKey(len);
        }

        void advanceKey(uint len)
        {
            int nkeyLen = (int)_key.Length;
            if (nkeyLen == 0)
            {
                return;
            }

            Byte[] keyArray = _key.ToArray();
            for (int i = 0; i < nkeyLen; i++)
            {
                keyArray[i] += (Byte)(len & 0xFF);
            }

            _key.Seek(0, SeekOrigin.Begin);
            _key.Write(keyArray, 0, nkeyLen);
        }
    };

    class FlashPacket
    {
        public static int PACKET_HEAD_SIZE = 4;
        public static uint PACKET_SIZE_MAGIC = 0x2364;
        public static uint MSG_SIZE_XOR = 0x1357;
        public const uint PACKET_FLAG_CRYPTED = 0x00000001;

        MemoryStream _data;

        public int m_ReciveSize;

        // 0 没有错误  1 数据不完整稍后重试  -2 数据出现错误，要断连接
        int _read_error_code;

        //创建包用
        public FlashPacket(byte[] pDataBuf, UInt16 dataSize, ICrypt enCrypt, out byte[] bytesTemp)
        {
            // The header holds the body length XOR PACKET_SIZE_MAGIC in bytes 0-1, the first
            // encrypted body byte in byte 2, and the encrypted flag in byte 3, with bytes 2 and 3
            // each XOR the low length byte. Example: a 5-byte encrypted body gives 61 23, then
            // byte 2, then 04.
            _data = new MemoryStream(pDataBuf, 0, dataSize);
            byte[] tempBData = _data.ToArray();

            int nTempDataLen = (int)_data.Length;

            if (enCrypt != null)
            {
                enCrypt.encrypt(tempBData, (uint)nTempDataLen);
            }

            bytesTemp = new byte[PACKET_HEAD_SIZE + nTempDataLen];

            tempBData.CopyTo(bytesTemp, PACKET_HEAD_SIZE);

            bytesTemp[0] = (byte)nTempDataLen;
            bytesTemp[1] = (byte)((uint)nTempDataLen >> 8);
            // Copies the first body byte after encryption, so the receiver can compare it with the
            // body it gets.
            bytesTemp[2] = bytesTemp[PACKET_HEAD_SIZE];
            bytesTemp[3] = 0;
            if (enCrypt != null)
            {
                bytesTemp[3] = 1;
            }

            bytesTemp[0] ^= (byte)PACKET_SIZE_MAGIC;
            bytesTemp[1] ^= (byte)((uint)PACKET_SIZE_MAGIC >> 8);
            bytesTemp[2] ^= (byte)(nTempDataLen & 0xFF);
            bytesTemp[3] ^= (byte)(nTempDataLen & 0xFF);
        }

        public FlashPacket(byte[] pReadBuf, int nReadBufSize, int nStartIndex, ICrypt deCrypt)
        {
            // Needs at least four bytes from nStartIndex. Undoes the header XORs, then sets the
            // result: -2 for a zero size or a check mismatch, 1 when the body is not all there
            // yet, and otherwise 0 with the body decrypted when flag bit 0 is set.
            UInt16 size = BitConverter.ToUInt16(pReadBuf, nStartIndex);
            Byte checker1 = pReadBuf[2 + nStartIndex];
            Byte checker2 = pReadBuf[3 + nStartIndex];

            size = (UInt16)(size ^ PACKET_SIZE_MAGIC);
            checker1 = (Byte)(checker1 ^ (Byte)(size & 0xFF));
            checker2 = (Byte)(checker2 ^ (Byte)(size & 0xFF));

            // 数据包大小为 0 异常
            if (size <= 0)
            {
                Debug.LogError("[Packet Error]: Packet size(" + size + ")");
                _read_error_code = -2;
                return;
            }

            // Set before the completeness check, so a caller that gets code 1 can still read the
            // total number of bytes needed from m_ReciveSize.
            m_ReciveSize = size + PACKET_HEAD_SIZE;
            // 数据包不全需要等待下一次
            if (nReadBufSize - nStartIndex < PACKET_HEAD_SIZE + size)
            {
                if (GameConfig.DEBUG)
                {
                    Debug.Log("[Packet Log]: Packet size(" + size + ")");
                }

                _read_error_code = 1;
                return;
            }

            int tempIndex = nStartIndex + PACKET_HEAD_SIZE;

            _data = new MemoryStream(pReadBuf, tempIndex, size);

            // Reached only after the full body is known to be present, so this byte exists.
            if (pReadBuf[PACKET_HEAD_SIZE + nStartIndex] == checker1)
            {
                // 需要解密
                if ((checker2 & 0x01) != 0)
                {
                    if (deCrypt != null)
                    {
                        deCrypt.decrypt(_data, size);
                    }
                }
            }
            else
            {
                Debug.LogError("[Packet Error]: " + pReadBuf[PACKET_HEAD_SIZE + nStartIndex] + " != " + checker1 + ", Packet check error.");
                _read_error_code = -2;

                return;
            }
        }

        public int GetReadErrorCode()
        {
            return _read_error_code;
        }

        public Byte[] GetData()
        {
            // Only a packet with no errors gives data; incomplete or bad packets give null.
            if (_read_error_code == 0)
            {
                return _data.ToArray();
            }

            return null;
        }

        public int GetPacketSize()
        {
            // _data exists only once the body is complete, so this returns 0 for code 1 even
            // though m_ReciveSize is already set.
            if (_data != null)
            {
                return m_ReciveSize;
            }

            return 0;
        }

        public int GetDataSize()
        {
            if (_data != null)
            {
                return (int)_data.Length;
            }

            return 0;
        }
    }

    class FlashPacketBuffer
    {
        /// <summary>
        /// Whole byte arrays in arrival order; getTop peeks without removing, and getPop removes
        /// the front one.
        /// </summary>
        Queue<byte[]> _query = new Queue<byte[]>();
        public FlashPacketBuffer()
        {
        }

        ~FlashPacketBuffer()
        {
            clear();
        }

        public int put(Byte[] buffer)
        {
            // Always returns 1, and null entries are accepted and report a size of 0.
            _query.Enqueue(buffer);

            return 1;
        }

        public Byte[] getTop(out int size)
        {
            if (!isEmpty())
            {
                Byte[] data = _query.Peek();
                if (data != null)
                {
                    size = data.Length;
                }
                else
                {
                    size = 0;
                }

                return data;
            }

            size = 0;
            return null;
        }

        public int getLen()
        {
            if (!isEmpty())
            {
                Byte[] nBytes = _query.Peek();

                if (nBytes != null)
                {
                    return nBytes.Length;
                }
            }

            return 0;
        }

        public void getPop()
        {
            if (!isEmpty())
            {
                _query.Dequeue();
            }
        }

        public bool isEmpty()
        {
            if (_query.Count <= 0)
            {
                return true;
            }

            return false;
        }

        public void clear()
        {
            _query.Clear();
        }
    }
}
