/*
 * Builds outgoing packet bodies and parses incoming ones, in BitConverter's byte order.
 * FlashRequestBase appends typed values to a MemoryStream and frames them with a two-byte length.
 * FlashRequestWithStr adds a command header and a string table that is held back until
 * getPacketData appends it once. FlashResponseBase wraps a received body, takes the protocol
 * number from its first two bytes and then reads values in sequence. SendPacket marshals a struct
 * into the same length-and-command layout.
 */
namespace TcpNet
{
    using System;
    using System.Text;
    using System.IO;
    using System.Collections.Generic;
    using UnityEngine;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;

    public class FlashRequestBase
    {
        /// <summary>
        /// Every write appends at the current position. setShort and setByte restore that position,
        /// and getSendBytesArray reads through to the end, so writes keep appending.
        /// </summary>
        MemoryStream mConstBuffer;

        public FlashRequestBase()
        {
            mConstBuffer = new MemoryStream();
        }

        public virtual void reset()
        {
        }

        public MemoryStream getConstBuffer()
        {
            return mConstBuffer;
        }

        /// <summary>
        /// Prefixes the body with its length as a ushort. Example: a 7-byte body gives 9 bytes, 07
        /// 00 and then the body on little-endian platforms; bodies over 65535 bytes wrap the
        /// prefix.
        /// </summary>
        public byte[] getSendBytesArray()
        {
            byte[] result = new byte[mConstBuffer.Length + 2];

            BitConverter.GetBytes((ushort)(mConstBuffer.Length)).CopyTo(result, 0);

            mConstBuffer.Seek(0, (SeekOrigin)(0));
            mConstBuffer.Read(result, 2, (int)mConstBuffer.Length);
            return result;
        }

        public void writeByte(int param)
        {
            byte v = (byte)param;
            mConstBuffer.WriteByte(v);
        }

        public void writeShort(int param)
        {
            // Keeps only the low 16 bits, so 70000 is written as 4464.
            Int16 v = (Int16)param;
            byte[] byteB16 = BitConverter.GetBytes(v);
            mConstBuffer.Write(byteB16, 0, byteB16.Length);
        }

        public void writeInt(int param)
        {
            byte[] byteB32 = BitConverter.GetBytes(param);
            mConstBuffer.Write(byteB32, 0, byteB32.Length);
        }

        public void writeDword(uint param)
        {
            byte[] byteB32 = BitConverter.GetBytes(param);
            mConstBuffer.Write(byteB32, 0, byteB32.Length);
        }

        public void writeDouble(Double param)
        {
            byte[] byteD = BitConverter.GetBytes(param);
            mConstBuffer.Write(byteD, 0, byteD.Length);
        }

        /// <summary>
        /// The ushort prefix counts encoded bytes, not characters, so "é" gets a length of 2, and
        /// no terminator follows.
        /// </summary>
        public void writeUTF(string str)
        {
            byte[] byteList = Encoding.UTF8.GetBytes(str);
            ushort strLen = (ushort)(byteList.Length);

            // 写长度
            byte[] byteB32 = BitConverter.GetBytes(strLen);
            mConstBuffer.Write(byteB32, 0, byteB32.Length);

            // 写字符串
            mConstBuffer.Write(byteList, 0, strLen);
        }

        public void writeUTFBytes(string str)
        {
            byte[] byteList = Encoding.UTF8.GetBytes(str);

            // 写字符串
            mConstBuffer.Write(byteList, 0, byteList.Length);
        }

        public void writeMultiByte(string str, string charset)
        {
            // Encoding.GetEncoding throws for a charset name it does not know.
            byte[] byteList = Encoding.GetEncoding(charset).GetBytes(str);

            // 写字符串
            mConstBuffer.Write(byteList, 0, byteList.Length);
        }

        /// <summary>
        /// Overwrites two bytes at an absolute offset and then returns to where writing had
        /// reached.
        /// </summary>
        public void setShort(uint pos, int param)
        {
            Int16 v = (Int16)param;
            byte[] byteB16 = BitConverter.GetBytes(v);

            long oldPos = mConstBuffer.Position;
            mConstBuffer.Seek(pos, (SeekOrigin)(0));
            mConstBuffer.Write(byteB16, 0, byteB16.Length);
            mConstBuffer.Seek(oldPos, (SeekOrigin)(0));
        }

        protected void setByte(uint pos, int param)
        {
            long olfPos = mConstBuffer.Position;
            byte v = (byte)param;
            mConstBuffer.Seek(pos, (SeekOrigin)(0));
            mConstBuffer.WriteByte(v);
            mConstBuffer.Seek(olfPos, (SeekOrigin)(0));
        }
    }

	public class FlashRequestWithStr : FlashRequestBase 
	{
		public FlashRequestWithStr()
		{
		}
		public FlashRequestWithStr(uint cmd)
		{
			// 0xFFFFFFFF means no command header, so the body starts empty.
			if(cmd != 0xFFFFFFFF)
			{
				writeCommand(cmd);
			}
		}
		
		/// <summary>
		/// Strings queued by writeString; getPacketData emits them in this order.
		/// </summary>
		List<string> _strings = new List<string>();
		int _stringCount = 0;

		public static string stringCharset = "utf-8";

		bool _bRefactorString=false;

		public bool isRefactorString
        {
            get { return _bRefactorString; }
        }
		/// <summary>
		/// Takes offsets 0 and 1 for the command and offset 2 for a placeholder byte that
		/// getPacketData later sets to the string count.
		/// </summary>
		public void writeCommand(uint cmd)
        {
            // cmd
            writeShort((ushort)cmd);
            writeByte(0);
        }

        public override void reset()
        {
            // Clears the count and the finished flag; bytes already in the buffer and strings
            // already in _strings are left as they are.
            base.reset();
            _stringCount = 0;
            _bRefactorString = false;
        }

        /// <summary>
        /// 先缓冲，不带padding, 总的string数、+每个string的长度，在获取buffer时，再整理
        /// </summary>
        /// <param name="str"></param>
        public void writeString(string str)
        {
            // Only the string's index goes into the fixed fields, as a 4-byte value; the text
            // itself goes into the table that getPacketData appends. Example: two writeString
            // calls write the indexes 0 and 1.
            _strings.Add(str);

            writeDword((uint)_stringCount);

            _stringCount++;
        }

        public int getNumBytesUTF8(string str)
        {
            byte[] byteList = Encoding.UTF8.GetBytes(str);
            return byteList.Length;
        }
		
		public int getNumBytesMultiByte(string str)
		{
			byte[] byteList = Encoding.GetEncoding(stringCharset).GetBytes(str);
            return byteList.Length;
		}
		
        /// <summary>
        /// Runs once per request. Example for command 7 with "a" and "bc": 07 00 02, then dwords 0
        /// and 1, then lengths 02 00 and 03 00, then 61 00 and 62 63 00, for 20 bytes in all; later
        /// calls return the same object unchanged.
        /// </summary>
        public FlashRequestWithStr getPacketData()
        {
            // 打入 多个string 包
            if (!_bRefactorString)
            {
                for (int i = 0; i < _stringCount; i++)
                {
                    // Each length counts the encoded bytes plus one for the trailing zero.
                    writeShort(getNumBytesMultiByte(_strings[i]) + 1);  //+1为[\0]
                }

                for (int i = 0; i < _stringCount; i++)
                {
                    writeMultiByte(_strings[i], stringCharset);
                    writeByte(0);
                }

                // Offset 2 is the byte that writeCommand reserved; counts over 255 keep only their
                // low byte.
                setByte(2, _stringCount);

                _bRefactorString = true;
            }

            return this;
        }
		
	}
	
	public class FlashResponseBase
	{
		private ushort _prt;
		private MemoryStream _buffer;
		private uint _BufferLength; //缓冲长度
		
		public FlashResponseBase()
		{
			
		}
		
		public static string charsetMultiByte = "utf-8";

        /// <summary>
        /// 构造函数
        /// </summary>
        public FlashResponseBase(ref byte[] buf, int size)
        {
            _buffer = new MemoryStream(buf, 0, size);
            // Reads the protocol number first, so every reader starts just after it; BufferLength
            // still counts those two bytes.
            _prt = readUnsignedShort();
            _BufferLength = (uint)_buffer.Length;
        }

        public MemoryStream GetBuffer()
        {
            return _buffer;
        }

        /// <summary>
        /// 重设位置指针为初始 为了重读
        /// </summary>
        public void resetReadPos()
        {
            //设为没有Read的位置
            _buffer.Seek(0, (SeekOrigin)(0)); ;
            _buffer.ReadByte();
            _buffer.ReadByte();
            //设为已经正确读完第一位后面的位置
        }

        public void dump()
        {
            uint s1 = (uint)_buffer.Position;
            uint s2 = (uint)_buffer.Length;

            for (uint i = s1; i < s2; i++)
            {
            }

            _buffer.Seek(s1, (SeekOrigin)(0));
        }

        public uint BufferLength
        {
            get
            {
                return this._BufferLength;
            }
        }
		
		public void reset()
		{
			_prt = 0;
			// After this every reader throws NullReferenceException until a new response is built.
			_buffer = null;
		}
		
		public ushort prt
		{
			get
			{
				return _prt;
			}
		}
		
		public ushort GetPrtType()
		{
			return _prt;
		}
		
		public int readByte()
		{
			// readByte and readUnsignedByte behave the same: 0 to 255, or -1 at the end of the
			// stream.
			return _buffer.ReadByte();
		}
		
		public int readUnsignedByte()
		{
			return _buffer.ReadByte();
		}

		public byte[] readByteArray(int len)
		{
			byte[] bytes = new byte[len];

			// Read can return fewer bytes near the end, and the rest of the array stays zero.
			// Example: readInt with only 01 02 left gives 513.
			_buffer.Read(bytes, 0, len);


			return bytes;
		}
		
		byte[] readUnsignedByteArray(int len)
		{
			byte[] bytes = new byte[len];

			_buffer.Read(bytes, 0, len);
			
			return bytes;
		}
		
		public int readShort()
		{
			// Signed, so bytes FF FF give -1.
			return BitConverter.ToInt16(readUnsignedByteArray(2),0);
		}
		
		public ushort readUnsignedShort()
		{
			return BitConverter.ToUInt16(readUnsignedByteArray(2), 0);
		}

		public int readInt()
		{
			return BitConverter.ToInt32(readUnsignedByteArray(4), 0);
		}

		public uint readUint()
		{
			return BitConverter.ToUInt32(readUnsignedByteArray(4), 0);
		}
		
		public double readDouble()
		{
			return BitConverter.ToDouble(readUnsignedByteArray(8), 0);
		}

		public string readUTF()
		{
			// Counterpart of writeUTF: a ushort byte count, then that many UTF-8 bytes.
			int len = readUnsignedShort();
			
			byte[] bytes = readUnsignedByteArray(len);

			return (Encoding.UTF8.GetString(bytes));
		}

		public string readUTFBytes(int length)
		{
			byte[] bytes = readUnsignedByteArray(length);

			return (Encoding.UTF8.GetString(bytes));
		}

		//只读取从index‘0’ 到 期望长度内 出现的第一个 ‘0’  做为字符串 的末尾

		//	如果整个字节流内 都没有出现'0',才使用 整个数组
		
		public string readUTFBytesCheckZero(int length)
		{
			// Keeps bytes up to and including the first zero, so "ab\0x" read with length 4 gives
			// "ab" plus a '\0' character; all length bytes are consumed either way.
			byte[] bytes = readUnsignedByteArray(length);

			for (int i = 0; i < bytes.Length; ++i)
			{
				if (bytes[i] == 0)
				{
					byte[] destArray = new byte[i+1];
					
					System.Array.Copy(bytes, destArray, i + 1);
					
					return (Encoding.UTF8.GetString(destArray));
				}
			}

			return (Encoding.UTF8.GetString(bytes));
		
		}

		/// <summary>
		/// Decodes only the bytes before the first zero, so 61 62 00 63 with length 4 gives "ab",
		/// while all four bytes are consumed.
		/// </summary>
		public string readMultiByte(int length, string charSet)
		{
			byte[] bytes = readUnsignedByteArray(length);

			int i = 0;
			for (i = 0 ; i < length && 0 != bytes[i] ; ++i)
			{
				
			}
			int end = i;
			for (; i < length ; ++i)
			{
				bytes[i] = 0; 
			}
			return (Encoding.GetEncoding(charSet).GetString(bytes, 0, end));
		}

		private bool CheckReadLength(int nSize)
		{
			// 既然空不是因为strict_mode，可以认为readC函数的所有调用都存在读空问题,将剔除该函数
			if(_buffer.Position + nSize > _BufferLength)
			{
			}
		
			// Returns true in every case, so each readC_ method below goes on to its read.
			return true;
		}

		public uint readC_DWORD()
		{
			if (!CheckReadLength(4))
				return 0;

			return readUint();
		}

		public int readC_StringLen()
		{
			if (!CheckReadLength(2))
				return 0;

			return readUnsignedShort();
		}

		public string readC_String(int length)
		{
			// A length of 0 or less returns null and reads nothing, so the stream position stays
			// where it was.
			if (length > 0)
			{
				if (!CheckReadLength(length))
					return null;

				return readMultiByte(length, charsetMultiByte);
			}

			return null;
		}

		public int readC_BYTE()
		{
			if (!CheckReadLength(1))
				return 0;

			return readUnsignedByte();

		}

		public int readC_char()
		{
			if (!CheckReadLength(1))
				return 0;

			return readByte();
		}

		public int readC_int()
		{
			if (!CheckReadLength(4))
				return 0;

			return readInt();
		}

		public Int64 readC_LONGLONG()
		{
			if (!CheckReadLength(8))
				return 0;

			return BitConverter.ToInt64(readUnsignedByteArray(8), 0);
		}

		public UInt64 readC_DWORDLONG()
		{
			if (!CheckReadLength(8))
				return 0;

			return BitConverter.ToUInt64(readUnsignedByteArray(8), 0);
		}
		
		public int readC_WORD()
		{
			if (!CheckReadLength(2))
				return 0;
			// Signed like readShort, unlike readC_StringLen, so bytes FF FF give -1 here and 65535
			// there.
			return readShort();
		}
	}


    /// <summary>
    /// Builds a packet as two length bytes counting everything after them, two command bytes, the
    /// marshalled struct and any extra bytes. Example: an 8-byte struct gives a 12-byte array with
    /// a length prefix of 10.
    /// </summary>
    public class SendPacket
    {
        private byte[] m_byteData;

        public SendPacket(ushort usCmdType, object StructObj)
        {
            this.StructureToByteArray(StructObj, 0, out m_byteData, 4);

            BitConverter.GetBytes(usCmdType).CopyTo(m_byteData, 2);

            if (m_byteData.Length >= 2)
            {
                BitConverter.GetBytes((ushort)(m_byteData.Length - 2)).CopyTo(m_byteData, 0);
            }
            else
            {
                Debug.LogError("SendPacket(" + StructObj.ToString() + "), but data length <= 0 !");
            }
        }

        public SendPacket(ushort cmdType, object StructObj, byte[] bytesAddData)
        {
            this.StructureToByteArray(StructObj, bytesAddData.Length, out m_byteData, 4);

            BitConverter.GetBytes(cmdType).CopyTo(m_byteData, 2);

            // Extra bytes go at the tail, right after the struct.
            bytesAddData.CopyTo(m_byteData, (m_byteData.Length - bytesAddData.Length));

            if (m_byteData.Length >= 2)
            {
                BitConverter.GetBytes((ushort)(m_byteData.Length - 2)).CopyTo(m_byteData, 0);
            }
            else
            {
                Debug.LogError("SendPacket(" + StructObj.ToString() + ", " + System.BitConverter.ToString(bytesAddData) + "), but data length <= 0 !");
            }
        }

        public byte[] GetBytes()
        {
            return m_byteData;
        }

        protected void StructureToByteArray(object obj, int nAddSize, out byte[] byteData, int nStartIndex)
        {
            // The array is sized before marshalling, so when an exception is caught the caller
            // still gets a full-size array with a zero struct area.
            int nStructSize = Marshal.SizeOf(obj);
            int nSize = nStartIndex + nStructSize + nAddSize;
            byteData = new byte[nSize];

            try
            {
                IntPtr ptr = Marshal.AllocHGlobal(nStructSize);

                Marshal.StructureToPtr(obj, ptr, false);

                Marshal.Copy(ptr, byteData, nStartIndex, nStructSize);

                Marshal.FreeHGlobal(ptr);
            }
            catch (Exception ex)
            {
                Debug.LogError("StructureToByteArray() Exception:" + ex.Message);
            }
        }
    }

}
