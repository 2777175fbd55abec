using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using A;
using App.Archive;
using LatencyBuckets;
using Seldevel.ImportExport;
using Sessions;
using Xunit;

namespace Seldevel.Tests
{
    public class ArchiveTests
    {
        private static byte[] Zip(string name, string text)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open()))
                {
                    writer.Write(text);
                }
                // The zip is disposed first, since its directory is written on dispose; leaveOpen
                // keeps the stream readable.
                return stream.ToArray();
            }
        }

        [Fact]
        public void EncryptedPackageOpensAndReadsItsEntry()
        {
            byte[] raw = ZipCipher.Encrypt(Zip("page.txt", "hello"), Resources2.ErrorMessages.Bw());

            SignedZipPackage package = new SignedZipPackage("bundle", raw, false);

            Assert.True(package.IsLoaded);
            Assert.Equal("hello", Encoding.UTF8.GetString(package.ReadVerifiedEntry("page.txt")));
        }

        [Fact]
        public void ChangedPackageFailsToOpen()
        {
            byte[] raw = ZipCipher.Encrypt(Zip("page.txt", "hello"), Resources2.ErrorMessages.Bw());
            // Flipping one bit of the last byte must make opening fail. Assert.Throws needs
            // exactly Exception, not a subclass.
            raw[raw.Length - 1] ^= 1;

            Assert.Throws<Exception>(() => new SignedZipPackage("bundle", raw, false));
        }

        [Fact]
        public void DecryptWithAnotherKeyReturnsNull()
        {
            byte[] data = { 1, 2, 3 };

            Assert.Equal(data, ZipCipher.Decrypt(ZipCipher.Encrypt(data, "one"), "one"));
            Assert.Null(ZipCipher.Decrypt(ZipCipher.Encrypt(data, "one"), "two"));
            // Four zero bytes were never made by Encrypt; Decrypt gives null for them instead of
            // throwing.
            Assert.Null(ZipCipher.Decrypt(new byte[4], "one"));
        }

        [Fact]
        public void HashVerifiesOnlyTheUnchangedFileUnderItsKey()
        {
            byte[] file = Encoding.UTF8.GetBytes("content");
            byte[] hash = Convert.FromBase64String(HashVerifier.ComputeHash(file, null));

            // A hash made with a null key verifies under string.Empty, so the two count as the
            // same key; a one-letter case change or another key fails.
            Assert.True(HashVerifier.Verify(file, hash, string.Empty));
            Assert.False(HashVerifier.Verify(Encoding.UTF8.GetBytes("Content"), hash, null));
            Assert.False(HashVerifier.Verify(file, hash, "other"));
        }

        [Fact]
        public void HeaderAndMetadataReadBackInOrder()
        {
            ExportHeader header = new ExportHeader();
            header.SetMarker(255);
            header.SetFormat("fmt");
            header.SetVersion(4.10m);
            header.SetCompressed(true);
            PPMetadata metadata = new PPMetadata
            {
                Version = 1.00m, Platform = StatisticKind.Kind2, OS = "os", TargetIP = "127.0.0.1", TimeOffset = -60, TimeOfSave = 2.5,
                HostsCustomValues = new Dictionary<int, Dictionary<string, string>> { { 7, new Dictionary<string, string> { { "k", "v" } } } }
            };
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true))
            {
                header.Write(writer);
                metadata.WriteMetaData(writer);
            }

            // Read back in write order: header marker, format, version and compressed flag, then
            // the metadata version, Platform as Int32 (Kind2 is 2), six strings with unset ones
            // empty, TimeOffset as Int16, TimeOfSave, a flag, then the dictionary as count, key 7,
            // inner count, "k", "v".
            stream.Position = 0;
            BinaryReader reader = new BinaryReader(stream);
            Assert.Equal((byte)255, reader.ReadByte());
            Assert.Equal("fmt", reader.ReadString());
            Assert.Equal(4.10m, reader.ReadDecimal());
            Assert.True(reader.ReadBoolean());
            Assert.Equal(1.00m, reader.ReadDecimal());
            Assert.Equal(2, reader.ReadInt32());
            Assert.Equal(new[] { "os", "", "", "127.0.0.1", "", "" }, new[] { reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString() });
            Assert.Equal(-60, reader.ReadInt16());
            Assert.Equal(2.5, reader.ReadDouble());
            Assert.False(reader.ReadBoolean());
            Assert.Equal(new object[] { 1, 7, 1, "k", "v" }, new object[] { reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadString(), reader.ReadString() });
            // Nothing may follow the metadata.
            Assert.Equal(stream.Length, stream.Position);
        }

        [Fact]
        public void FetchRangeCoversTheRightGapWhenTheStartIsInTheFirstBucket()
        {
            DateTime earliest = new DateTime(2024, 1, 1, 10, 0, 0);
            BucketSeries series = new BucketSeries();
            series.buckets.Add(earliest.Ticks, null);
            series.buckets.Add(earliest.AddMinutes(30).Ticks, null);

            // The window runs from 10:00:30 to 11:00 in one-minute buckets; its margin is 11 minutes.
            Collectors.FocusRange range = series.ComputeFetchRange(TimeSpan.Zero, 0, false, false, earliest.AddSeconds(30), earliest.AddHours(1), earliest.AddHours(-1), earliest.AddHours(2), TimeSpan.TicksPerMinute);

            // Start is 10:00 less 11 minutes, 9:49, not 9:49:30, because the half minute past
            // 10:00 falls inside the first bucket; end is 11:00 plus 11 minutes, 11:11.
            Assert.Equal(earliest.AddMinutes(-11).Ticks, range.GetStart());
            Assert.Equal(earliest.AddMinutes(71).Ticks, range.GetEnd());
        }

        [Fact]
        public void TemplateFillsDataAndKeepsBackquotes()
        {
            Dictionary<string, object> data = new Dictionary<string, object> { { "name", "Bob" } };

            // ${...} is evaluated, so 1 + 1 gives 2; the backquotes stay, and \n is a backslash
            // and n, not a newline.
            Assert.Equal("Hi `Bob` \\n 2", new TemplateEngine(false).Render("t", "Hi `${name}` \\n ${1 + 1}", data, null));
        }
    }
}
