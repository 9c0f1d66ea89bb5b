using System;
using System.IO;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace Simbox
{
    /// <summary>
    /// A stream that encrypts what is written to it, or decrypts what is read from it, with the 24-byte key
    /// and 8-byte IV its caller passes (Triple DES, CBC, PKCS7 padding; BouncyCastle's engine, which takes any
    /// key the caller gives, the all-zero one too). The inner stream stays open.
    /// </summary>
    public class Crypt : Stream
    {
        public enum Direction { ENCRYPT, DECRYPT, Encrypt = ENCRYPT, Decrypt = DECRYPT }

        private readonly Stream _stream;
        private readonly bool _encrypt;
        private readonly PaddedBufferedBlockCipher _cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new DesEdeEngine()), new Pkcs7Padding());
        private readonly byte[] _input = new byte[4096];
        private byte[] _pending = new byte[0];
        private int _pendingOffset;
        private bool _final;

        public Crypt(Stream stream, Direction direction, byte[] iv, byte[] key)
        {
            _stream = stream;
            _encrypt = direction == Direction.ENCRYPT;
            _cipher.Init(_encrypt, new ParametersWithIV(new KeyParameter(key), iv));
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
                    if (_final) return true;
                    _final = true;
                    var last = _cipher.DoFinal();
                    _stream.Write(last, 0, last.Length);
                }
                else
                {
                    var rest = new byte[256];
                    while (Read(rest, 0, rest.Length) > 0) { }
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

        public override int Read(byte[] buffer, int offset, int count)
        {
            while (_pendingOffset == _pending.Length && !_final)
            {
                int read = _stream.Read(_input, 0, _input.Length);
                _final = read <= 0;
                try { _pending = (_final ? _cipher.DoFinal() : _cipher.ProcessBytes(_input, 0, read)) ?? new byte[0]; }
                catch (InvalidCipherTextException ex) { throw new CryptographicException(ex.Message, ex); }
                _pendingOffset = 0;
            }
            int taken = Math.Min(count, _pending.Length - _pendingOffset);
            Buffer.BlockCopy(_pending, _pendingOffset, buffer, offset, taken);
            _pendingOffset += taken;
            return taken;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            var output = _cipher.ProcessBytes(buffer, offset, count);
            if (output != null) _stream.Write(output, 0, output.Length);
        }
        public override void Flush() => _stream.Flush();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing) FlushFinal();
            base.Dispose(disposing);
        }
    }
}
