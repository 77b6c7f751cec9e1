// Small replacement for the zlib stream class of the ComponentAce zlib port (no registry serves it),
// written from the game's calls: it hands the work to .NET's own ZLibStream.
using System.IO;
using System.IO.Compression;

namespace ComponentAce.Compression.Libs.zlib
{
    /// <summary>
    /// Written bytes go to the wrapped stream: compressed when a level is given, else decompressed
    /// (the input is gathered and inflated when the stream is flushed or closed).
    /// </summary>
    public class ZOutputStream : Stream
    {
        readonly Stream m_Out;
        readonly ZLibStream m_Deflate;
        readonly MemoryStream m_Input;

        public ZOutputStream(Stream output)
        {
            m_Out = output;
            m_Input = new MemoryStream();
        }

        public ZOutputStream(Stream output, int level)
        {
            m_Out = output;
            m_Deflate = new ZLibStream(output, level >= 9 ? CompressionLevel.SmallestSize : level == 0 ? CompressionLevel.NoCompression : CompressionLevel.Optimal, true);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (m_Deflate != null) m_Deflate.Write(buffer, offset, count);
            else m_Input.Write(buffer, offset, count);
        }

        public override void Flush()
        {
            if (m_Deflate != null) { m_Deflate.Flush(); return; }
            if (m_Input.Length == 0) return;
            m_Input.Position = 0;
            using (var inflate = new ZLibStream(m_Input, CompressionMode.Decompress, true)) inflate.CopyTo(m_Out);
            m_Input.SetLength(0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_Deflate != null) m_Deflate.Dispose();
                else Flush();
            }
            base.Dispose(disposing);
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new System.NotSupportedException(); } }
        public override long Position { get { throw new System.NotSupportedException(); } set { throw new System.NotSupportedException(); } }
        public override int Read(byte[] buffer, int offset, int count) { throw new System.NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new System.NotSupportedException(); }
        public override void SetLength(long value) { throw new System.NotSupportedException(); }
    }
}
