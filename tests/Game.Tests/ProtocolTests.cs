using System;
using Game;
using Xunit;

public class ProtocolTests
{
    // A reply written by its own write(), given the frame's length as NetSocket.Send does, is cut from
    // the socket buffer and read back into the type that pt_conf names for its module and method.
    [Fact]
    public void MessageFramedAndReadBackThroughPtConf()
    {
        var sent = new m_system_auth_toc { timezone = 8, time = 1700000000.5, errno = 14 };
        sent.strerrno.Add("1.2.3");
        var written = new ByteArray();
        sent.write(written);
        byte[] frame = new byte[written.Length + 3];
        Array.Copy(written.Buff, frame, written.Length);
        Array.Copy(BitConverter.GetBytes((ushort)written.Length), frame, 2);

        var received = ObjectPool.GetResetObject<ByteArray>();
        Assert.True(received.CreateFromSocketBuff(frame));
        received.Position = 4;
        Type type = pt_conf.GetProtocal(received.ReadByte(), received.ReadByte());
        var message = (m_system_auth_toc)ObjectPool.GetResetObject(type);
        received.Position = 0;
        message.read(received);

        Assert.Equal(8, message.timezone);
        Assert.Equal(1700000000.5, message.time);
        Assert.Equal(14u, message.errno);
        Assert.Equal(new[] { "1.2.3" }, message.strerrno);
    }

    [Fact]
    public void CompressedBytesComeBackUncompressed()
    {
        var data = new ByteArray();
        for (int i = 0; i < 200; i++) data.WriteString("row " + i % 7);
        byte[] original = (byte[])data.Buff.Clone();

        data.Compress();
        Assert.True(data.Buff.Length < original.Length);
        data.Uncompress();

        Assert.Equal(original, data.Buff);
    }
}
