using System;
using System.Text;
using System.IO;
using ComponentAce.Compression.Libs.zlib;

public class ByteArray : IPoolObject
{
    protected byte[] mDataBuff;
    protected int mLength;
    protected int position;

    private bool compressed;

    public static ByteArray Creator()
    {
        return new ByteArray();
    }

    public ByteArray(byte[] buf)
    {
        this.Position = 0;
        this.compressed = false;
        this.mDataBuff = buf;
    }

    public ByteArray()
    {
        this.Position = 0;
        this.compressed = false;
        mDataBuff = new byte[0];
    }

    #region Methods
    public void Reset()
    {
        this.compressed = false;
        this.position = 0;
        mDataBuff = new byte[0];
    }

    public void InitBytesArray(byte[] buf)
    {
        this.Position = 0;
        this.compressed = false;
        this.mDataBuff = buf;
    }

  
    /// <summary>
    /// 内部字节数组写入socketBuff 
    /// </summary>
    /// <param name="buff"></param>
    /// <returns></returns>
    public bool CreateFromSocketBuff(byte[] buff)
    {
        if (buff == null)
        {
            return false;
        }
        mLength = BitConverter.ToUInt16(buff, 0);

        if (mLength <= 0)
        {
            return false;
        }
        WriteBytes(buff, 0, mLength);
        position = 0;
        return true;
    }

    public void Compress()
    {
        if (compressed) throw new Exception("Buffer is already compressed");

        MemoryStream ms = new MemoryStream();

        using (ZOutputStream compressedStream = new ZOutputStream(ms, 9))
        {
            compressedStream.Write(mDataBuff, 0, mDataBuff.Length);
            compressedStream.Flush();
        }

        mDataBuff = ms.ToArray();

        this.Position = 0;
        compressed = true;
    }

    public void Uncompress()
    {
        MemoryStream ms = new MemoryStream();

        using (ZOutputStream compressedStream = new ZOutputStream(ms))
        {
            compressedStream.Write(mDataBuff, 0, mDataBuff.Length);
            compressedStream.Flush();
        }

        mDataBuff = ms.ToArray();

        this.Position = 0;
        compressed = false;
    }

    // Check to see if the request is valid
    private void CheckCompressedRead()
    {
        if (compressed)
            throw new Exception("Only raw bytes can be read from a compressed array.");
    }

    private void CheckCompressedWrite()
    {
        if (compressed)
            throw new Exception("Only raw bytes can be written a compressed array. Call Uncompress first.");
    }
    #endregion

    #region Write/Serialize
    /// <summary>
    /// Write a bool to the buffer
    /// </summary>
    public void WriteBool(bool b)
    {
        CheckCompressedWrite();
        byte[] buf = { (byte)(b ? 1 : 0) };
        this.WriteBytes(buf);
    }

    /// <summary>
    /// Write a byte to the buffer
    /// </summary>
    public void WriteByte(byte b)
    {
        byte[] buf = { b };
        this.WriteBytes(buf);
    }

    /// <summary>
    /// Write raw bytes to the buffer
    /// </summary>
    public void WriteBytes(byte[] data)
    {
        this.WriteBytes(data, 0, data.Length);
    }

    public void WriteBytes(ByteArray data)
    {
        this.WriteShort(data.Length);
        this.WriteBytes(data.Buff, 0, data.Length);
    }

    public void WriteBytes(byte[] data, int ofs, int count)
    {
        byte[] tmp = new byte[count + this.mDataBuff.Length];
        Buffer.BlockCopy(this.mDataBuff, 0, tmp, 0, this.mDataBuff.Length);
        Buffer.BlockCopy(data, ofs, tmp, this.mDataBuff.Length, count);
        this.mDataBuff = tmp;
    }

    /// <summary>
    /// Write a float to the buffer
    /// </summary>
    public void WriteDouble(double d)
    {
        CheckCompressedWrite();
        byte[] buf = BitConverter.GetBytes(d);
        this.WriteBytes(ReverseOrder(buf));
    }

    /// <summary>
    /// Writes a float to the buffer
    /// </summary>
    public void WriteFloat(float f)
    {
        CheckCompressedWrite();
        byte[] buf = BitConverter.GetBytes(f);
        this.WriteBytes(ReverseOrder(buf));
    }

    /// <summary>
    /// Write an int to the buffer
    /// </summary>
    public void WriteInt(int i)
    {
        CheckCompressedWrite();
        byte[] buf = BitConverter.GetBytes(i);
        this.WriteBytes(ReverseOrder(buf));
    }

    /// <summary>
    /// Writes a long to the buffer
    /// </summary>
    public void WriteLong(long l)
    {
        CheckCompressedWrite();
        byte[] buf = BitConverter.GetBytes(l);
        this.WriteBytes(ReverseOrder(buf));
    }

    /// <summary>
    /// Writes a uint to the buffer
    /// </summary>
    public void WriteUInt(uint i)
    {
        CheckCompressedWrite();
        byte[] buf = BitConverter.GetBytes(i);
        this.WriteBytes(ReverseOrder(buf));
    }

    public void WriteShort(int s)
    {
        CheckCompressedWrite();
        byte[] buf = BitConverter.GetBytes((UInt16)s);
        this.WriteBytes(ReverseOrder(buf));
    }

    public void WriteUShort(UInt16 s)
    {
        CheckCompressedWrite();
        byte[] buf = BitConverter.GetBytes(s);
        this.WriteBytes(ReverseOrder(buf));
    }

    /// <summary>
    /// 写入字符串
    /// </summary>
    public void WriteString(string str)
    {
        if (str == null)
        {
            str = string.Empty;
        }
        CheckCompressedWrite();
        byte[] buf = Encoding.UTF8.GetBytes(str);
        this.WriteUShort(Convert.ToUInt16(buf.Length));
        this.WriteBytes(buf);
    }

    public byte[] ReverseOrder(byte[] dt)
    {
        return dt;
    }
    #endregion

    #region Read/Deserialize

    // Integer sizes
    private const int kSizeOfBool = 1;
    private const int kSizeOfInt = 4;
    private const int kSizeOfFloat = 4;
    /// <summary>
    /// Read a bool from the buffer
    /// </summary>
    public bool ReadBoolean()
    {
        CheckCompressedRead();
        return mDataBuff[Position++] == 1;
    }

    /// <summary>
    /// Read a byte from the buffer
    /// </summary>
    public byte ReadByte()
    {
        CheckCompressedRead();
        return mDataBuff[Position++];
    }

    /// <summary>
    /// Read raw bytes from the buffer
    /// </summary>
    public byte[] ReadBytes(int count)
    {
        byte[] data = new byte[count];
        Buffer.BlockCopy(mDataBuff, Position, data, 0, count);
        Position += count;
        return data;
    }

    /// <summary>
    /// Reads a ByteArray from the buffer 
    /// </summary>
    public ByteArray ReadBytes()
    {
        int len = (int)ReadUShort();
        ByteArray retArray = ObjectPool.GetResetObject<ByteArray>();
        retArray.InitBytesArray(this.ReadBytes(len));
        return retArray;
    }

    /// <summary>
    /// Read a float from the buffer
    /// </summary>
    public double ReadDouble()
    {
        CheckCompressedRead();
        return BitConverter.ToDouble(ReverseOrder(this.ReadBytes(8)), 0);
    }

    /// <summary>
    /// Read a float from the buffer
    /// </summary>
    public float ReadFloat()
    {
        CheckCompressedRead();
        return BitConverter.ToSingle(ReverseOrder(this.ReadBytes(kSizeOfFloat)), 0);
    }

    /// <summary>
    /// Read an int from a byte array
    /// http://stackoverflow.com/questions/6040266/how-to-convert-4-bytes-to-an-int#6040296
    /// http://blogs.msdn.com/b/bitconverter/archive/2011/07/22/you-e-got-jon-and-jon-e-got-me.aspx?Redirected=true 
    /// </summary>
    public int ReadInt()
    {
        CheckCompressedRead();
        return BitConverter.ToInt32(ReverseOrder(ReadBytes(kSizeOfInt)), 0);
    }

    /// <summary>
    /// Read a uint from a byte array
    /// </summary>
    public uint ReadUInt()
    {
        CheckCompressedRead();
        return BitConverter.ToUInt32(ReverseOrder(ReadBytes(kSizeOfInt)), 0);
    }

    public short ReadShort()
    {
        CheckCompressedRead();
        return BitConverter.ToInt16(ReverseOrder(ReadBytes(2)), 0);
    }

    public UInt16 ReadUShort()
    {
        CheckCompressedRead();
        return BitConverter.ToUInt16(ReverseOrder(ReadBytes(2)), 0);
    }


    /// <summary>
    /// 读取long类型
    /// </summary>
    /// <returns></returns>
    public long ReadLong()
    {
        CheckCompressedRead();
        return BitConverter.ToInt64(ReverseOrder(ReadBytes(8)), 0);
    }

    /// <summary>
    /// Read a string; assumes the string was encoded in ByteArray format
    /// </summary>
    public string ReadString()
    {
        CheckCompressedRead();
        UInt16 slen = ReadUShort();
        string ret = Encoding.UTF8.GetString(mDataBuff, Position, slen);
        Position += slen;
        return ret;
    }
    #endregion
    #region Properties

    public byte[] Buff
    {
        get
        {
            return mDataBuff;
        }
    }

    public int Length
    {
        get
        {
            return mDataBuff.Length;
        }
    }

    public int Position
    {
        get
        {
            return position;
        }

        set
        {
            position = value;
        }
    }
    #endregion
}
