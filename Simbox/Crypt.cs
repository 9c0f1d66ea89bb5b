using System;
using System.IO;
using System.Security.Cryptography;

namespace Simbox
{
    /// <summary>
    /// A stream that encrypts what is written to it, or decrypts what is read from it, with the 24-byte key
    /// and 8-byte IV its caller passes (Triple DES, CBC, PKCS7 padding). The inner stream stays open.
    /// </summary>
    public class Crypt : Stream
    {
        public enum Direction { ENCRYPT, DECRYPT, Encrypt = ENCRYPT, Decrypt = DECRYPT }

        private readonly CryptoStream _stream;
        private readonly bool _encrypt;

        public Crypt(Stream stream, Direction direction, byte[] iv, byte[] key)
        {
            _encrypt = direction == Direction.ENCRYPT;
            using (var des = TripleDES.Create())
            {
                des.Mode = CipherMode.CBC;
                des.Padding = PaddingMode.PKCS7;
                var transform = _encrypt ? des.CreateEncryptor(key, iv) : des.CreateDecryptor(key, iv);
                _stream = new CryptoStream(stream, transform, _encrypt ? CryptoStreamMode.Write : CryptoStreamMode.Read, true);
            }
        }

        /// <summary>The library's own content key is not available here: this form refuses.</summary>
        public Crypt(Stream stream, Direction direction)
        {
            throw new NotSupportedException("The built-in content key of the Simbox library is not available here.");
        }

        /// <summary>Ends the data: writes the last padded block, or checks that the rest of the input decrypts. False when it does not.</summary>
        public bool FlushFinal()
        {
            try
            {
                if (_encrypt)
                {
                    if (!_stream.HasFlushedFinalBlock) _stream.FlushFinalBlock();
                }
                else
                {
                    var rest = new byte[256];
                    while (_stream.Read(rest, 0, rest.Length) > 0) { }
                }
                return true;
            }
            catch (CryptographicException)
            {
                return false;
            }
        }

        public override bool CanRead => !_encrypt;
        public override bool CanWrite => _encrypt;
        public override bool CanSeek => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override int Read(byte[] buffer, int offset, int count) => _stream.Read(buffer, offset, count);
        public override void Write(byte[] buffer, int offset, int count) => _stream.Write(buffer, offset, count);
        public override void Flush() => _stream.Flush();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing) FlushFinal();
            if (disposing) _stream.Dispose();
            base.Dispose(disposing);
        }
    }
}
