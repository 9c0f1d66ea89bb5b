/*
 * Tests the web project's parts directly, with no host: the two licence filters, the Crypt stream
 * wrapper, the recording file reader and the multipart upload parser. Each test class builds its
 * input in memory or in a temporary file, calls one component and checks the exact result. No
 * state is shared between the classes. The storage test writes an index page and two data pages by
 * hand, so the reader has to join a sample that is split across the page boundary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web.Mvc;
using Dramevan.Storage;
using Dramevan.Web.Auth;
using Dramevan.Web.Helpers;
using Dramevan.Web.Helpers.VideoWriter;
using dramevanWorkerManager.Media;
using Simbox;
using Xunit;

public class LicenceFilterTests
{
    [Fact]
    public void WithoutAHardwareIdEveryLicensedPageGoesToAddLicense()
    {
        foreach (IAuthorizationFilter filter in new IAuthorizationFilter[] { new AuthorizeHardwareAttribute(), new AuthorizeLicenseAttribute() })
        {
            // The context is left empty, so no hardware id can be found. Each filter must then set
            // Result to a route redirect to the License controller's AddLicense action instead of
            // leaving it null.
            var context = new AuthorizationContext();
            filter.OnAuthorization(context);
            var redirect = Assert.IsType<RedirectToRouteResult>(context.Result);
            Assert.Equal("License", redirect.RouteValues["controller"]);
            Assert.Equal("AddLicense", redirect.RouteValues["action"]);
        }
    }
}

public class CryptTests
{
    /// <summary>
    /// Key and IV are fixed counting sequences, 1 to 24 and 1 to 8, so every run encrypts the same
    /// way. The same pair has to reach both directions for the round trip to work.
    /// </summary>
    private static readonly byte[] Key = Enumerable.Range(1, 24).Select(i => (byte)i).ToArray();
    private static readonly byte[] IV = Enumerable.Range(1, 8).Select(i => (byte)i).ToArray();

    private static byte[] Encrypt(byte[] plain)
    {
        var encrypted = new MemoryStream();
        using (var crypt = new Crypt(encrypted, Crypt.Direction.ENCRYPT, IV, Key))
        {
            crypt.Write(plain, 0, plain.Length);
            // FlushFinal has to report success while the wrapper is still open, in both
            // directions, before disposing ends it.
            Assert.True(crypt.FlushFinal());
        }
        return encrypted.ToArray(); // the inner stream stays open after the cipher stream is disposed
    }

    [Fact]
    public void WhatIsEncryptedDecryptsBackAndOtherKeysFail()
    {
        var plain = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("<EventLog>session</EventLog>", 20)));
        var encrypted = Encrypt(plain);
        // Only the first plain.Length bytes are compared, because the ciphertext of the 560-byte
        // plaintext (20 copies of a 28-character string) may be longer than it.
        Assert.NotEqual(plain, encrypted.Take(plain.Length));

        var decrypted = new MemoryStream();
        using (var crypt = new Crypt(new MemoryStream(encrypted), Crypt.Direction.Decrypt, IV, Key))
        {
            crypt.CopyTo(decrypted);
            Assert.True(crypt.FlushFinal());
        }
        Assert.Equal(plain, decrypted.ToArray());

        // Reversing gives bytes 24 down to 1, a key of the same length that differs in every
        // position, so the key is the only thing that is wrong.
        var otherKey = Enumerable.Reverse(Key).ToArray();
        var wrong = new MemoryStream();
        // With the wrong key, copying must fail with a CryptographicException rather than quietly
        // produce other bytes.
        Assert.ThrowsAny<CryptographicException>(() =>
        {
            using (var crypt = new Crypt(new MemoryStream(encrypted), Crypt.Direction.DECRYPT, IV, otherKey))
                crypt.CopyTo(wrong);
        });
    }
}

public class StorageTests
{
    /// <summary>
    /// The hand-built pages use this size, and the last assertion checks that a fresh IndexPage
    /// records the same page size, so the reader splits the file where the test does.
    /// </summary>
    private const int PageSize = 524288;

    [Fact]
    public void ReaderFindsParameterSetsAndSamplesIncludingOneSplitAcrossPages()
    {
        byte[] sps = { 0x67, 0x42, 0x00, 0x1e }, pps = { 0x68, 0xce, 0x3c };
        var index = new IndexPage();
        // PrivateData holds each parameter set behind a two-byte length: 4 for the SPS and 3 for
        // the PPS. Done must hand them back as separate arrays without those prefixes.
        index.StreamDescriptions.Add(new StreamDescription
        {
            Primary = MediaTypes.guidMediaType_Video, Secondary = MediaTypes.guidMediaSubType_H264,
            PrivateData = new byte[] { 0, 4 }.Concat(sps).Concat(new byte[] { 0, 3 }).Concat(pps).ToArray(),
        });
        var a = Enumerable.Range(0, PageSize - Segment.Length - 2 * Sample.Length - 1000).Select(i => (byte)i).ToArray();
        var b = Enumerable.Range(0, 9000).Select(i => (byte)(i * 7)).ToArray();
        // bInPage1 works out to 1000. It is PageSize minus the segment head, minus a's sample head
        // and bytes, minus b's sample head, and a was sized exactly 1000 short of that. So b puts
        // 1000 bytes in page 1 and its other 8000 in page 2.
        int firstSegmentData = PageSize - Segment.Length, bInPage1 = firstSegmentData - (Sample.Length + a.Length) - Sample.Length;

        var page1 = new MemoryStream(new byte[PageSize]);
        page1.Write(new Segment(1, 0, firstSegmentData).GetBytes(), 0, Segment.Length);
        page1.Write(new Sample(a.Length, 1, 10).GetBytes(), 0, Sample.Length);
        page1.Write(a, 0, a.Length);
        page1.Write(new Sample(b.Length, 0, 20).GetBytes(), 0, Sample.Length);
        page1.Write(b, 0, bInPage1);
        var page2 = new MemoryStream(new byte[PageSize]);
        page2.Write(new Segment(1, 1, b.Length - bInPage1).GetBytes(), 0, Segment.Length);
        page2.Write(b, bInPage1, b.Length - bInPage1);

        var path = Path.GetTempFileName();
        // The file is the index page, then the two data pages, each a full PageSize long because
        // the MemoryStreams wrap zero-filled arrays.
        File.WriteAllBytes(path, index.GetBytes().Concat(page1.ToArray()).Concat(page2.ToArray()).ToArray());
        try
        {
            var samples = new List<byte[]>();
            List<byte[]> foundSps = null, foundPps = null;
            var reader = new DramevanReader(new[] { path });
            reader.StartSequence += () => { };
            reader.GetVideoSecondary += (secondary, data) => { };
            reader.DeliverSample += (sample, fs, offsets, sizes) =>
            {
                var payload = new List<byte>();
                var position = fs.Position; // the reader goes on reading pages from here
                // A sample split across pages arrives as several offset and size pieces, and
                // joining them in order rebuilds all 9000 bytes of b.
                for (int i = 0; i < offsets.Count; i++)
                {
                    var part = new byte[sizes[i]];
                    fs.Position = offsets[i];
                    fs.Read(part, 0, part.Length);
                    payload.AddRange(part);
                }
                fs.Position = position;
                samples.Add(payload.ToArray());
            };
            reader.Done += (s, p) => { foundSps = s; foundPps = p; };
            reader.Start();
            // Opening with FileShare.None fails while any other handle is open, so this shows that
            // Start released the file before it returned.
            using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { } // the reader closed the file

            Assert.Equal(new[] { a, b }, samples);
            Assert.Equal(sps, foundSps.Single());
            Assert.Equal(pps, foundPps.Single());
            Assert.Equal(PageSize, new IndexPage(index.GetBytes(), 0).FileDescription.PageSize);
        }
        finally
        {
            File.Delete(path);
        }
    }
}

public class MultipartParserTests
{
    [Fact]
    public void AnUploadedFileKeepsItsBytes()
    {
        // The bytes include zero and values above 0x7F, which any decoding as text would alter, so
        // equality shows the parser keeps the file binary.
        byte[] file = { 0x00, 0x80, 0xFF, 0xC3, 0x28, 0x10 };
        var body = new MemoryStream();
        byte[] head = Encoding.ASCII.GetBytes("--XYZ\r\nContent-Disposition: form-data; name=\"f\"; filename=\"a.bin\"\r\nContent-Type: application/octet-stream\r\n\r\n");
        // The CRLF before the closing boundary belongs to the delimiter, so the parsed contents
        // must stop before it, at six bytes.
        byte[] tail = Encoding.ASCII.GetBytes("\r\n--XYZ--\r\n");
        body.Write(head, 0, head.Length);
        body.Write(file, 0, file.Length);
        body.Write(tail, 0, tail.Length);
        body.Position = 0;

        var parser = new MultipartParser(body);

        Assert.True(parser.Success);
        Assert.Equal("a.bin", parser.Content.Single().FileName);
        Assert.Equal(file, parser.Content.Single().FileContents);
    }
}
