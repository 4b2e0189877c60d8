/*
 * Tests a pack-and-read archive round trip. Each test gets a fresh temporary folder with an input
 * folder of three files, packs it with DatabaseWriter at version 7, and reads it back with
 * DatabaseReader as a stream, as a single-file copy and by extracting everything. Other tests
 * check that Open rejects an archive whose length was changed, that writing refuses an existing
 * archive or a repeated name, and that extraction stays inside its folder.
 */
using System;
using System.IO;
using createdatabase;
using Xunit;

namespace tests
{
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own random folder, and
        /// Dispose deletes it with all its contents.
        /// </summary>
        readonly string m_dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly string m_archive;

        public DatabaseTests()
        {
            Directory.CreateDirectory(Path.Combine(m_dir, "in"));
            Directory.CreateDirectory(Path.Combine(m_dir, "out"));
            File.WriteAllText(Path.Combine(m_dir, "in", "b.txt"), "second file");
            File.WriteAllText(Path.Combine(m_dir, "in", "a.txt"), "first");
            // A zero-filled binary file next to the two text files, so the round trip covers
            // non-text bytes too.
            File.WriteAllBytes(Path.Combine(m_dir, "in", "c.bin"), new byte[3000]);
            m_archive = Path.Combine(m_dir, "archive.db");
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        void Pack()
        {
            DatabaseWriter writer = new DatabaseWriter();
            writer.AddDirectory(Path.Combine(m_dir, "in"));
            writer.CreateDatabase(m_archive, 7);
        }

        [Fact]
        public void PackedFolderComesBackAsStreamFileAndExtraction()
        {
            Pack();
            DatabaseReader reader = new DatabaseReader();
            Assert.True(reader.Open(m_archive));
            Assert.Equal(7, reader.Version);
            Assert.Equal("second file", new StreamReader(reader.getStream("b.txt")).ReadToEnd());
            // A second reader of the same archive needs only read access too.
            DatabaseReader second = new DatabaseReader();
            Assert.True(second.Open(m_archive));
            second.Close();
            string copy = Path.Combine(m_dir, "copy.txt");
            reader.getfile("a.txt", copy);
            Assert.Equal("first", File.ReadAllText(copy));
            reader.ExtractAll(Path.Combine(m_dir, "out") + Path.DirectorySeparatorChar);
            foreach (string name in new[] { "a.txt", "b.txt", "c.bin" })
            {
                Assert.Equal(File.ReadAllBytes(Path.Combine(m_dir, "in", name)), File.ReadAllBytes(Path.Combine(m_dir, "out", name)));
            }
            reader.Close();
            // Closing an already closed reader must not throw.
            reader.Close();
        }

        [Fact]
        public void OpenRefusesACutOrLengthenedArchive()
        {
            Pack();
            long length = new FileInfo(m_archive).Length;
            // The file is resized in place on each pass: first to one byte short of the packed
            // length, then from there to one byte over it, and Open must fail both times.
            foreach (long wrongLength in new[] { length - 1, length + 1 })
            {
                using (FileStream f = new FileStream(m_archive, FileMode.Open))
                {
                    f.SetLength(wrongLength);
                }
                Assert.False(new DatabaseReader().Open(m_archive));
            }
        }

        [Fact]
        public void MissingNameWritesNothingAndExistingArchiveOrRepeatedNameIsRefused()
        {
            Pack();
            DatabaseReader reader = new DatabaseReader();
            Assert.True(reader.Open(m_archive));
            string target = Path.Combine(m_dir, "missing.txt");
            reader.getfile("missing.txt", target);
            Assert.False(File.Exists(target));
            reader.Close();
            // The archive from the first Pack still exists, so packing to the same path again
            // throws IOException.
            Assert.Throws<IOException>(() => Pack());

            // The archive keeps only file names, so a name from another folder can't go in twice.
            Directory.CreateDirectory(Path.Combine(m_dir, "other"));
            File.WriteAllText(Path.Combine(m_dir, "other", "a.txt"), "other");
            DatabaseWriter writer = new DatabaseWriter();
            writer.AddDirectory(Path.Combine(m_dir, "in"));
            Assert.Throws<ArgumentException>(() => writer.AddFile(Path.Combine(m_dir, "other", "a.txt")));
        }

        [Fact]
        public void ExtractAllSkipsNamesThatLeaveTheFolder()
        {
            using (BinaryWriter wt = new BinaryWriter(new FileStream(m_archive, FileMode.CreateNew)))
            {
                string[] names = { "../evil.txt", "ok.txt" };
                // Hand-built archive: a long placeholder that is overwritten later with the file
                // length, then two ints (the second is the entry count), then each length-prefixed
                // name with a long data length, then the data bytes in entry order.
                wt.Write(0L);
                wt.Write(1);
                wt.Write(names.Length);
                foreach (string name in names)
                {
                    wt.Write(name);
                    wt.Write(2L);
                }
                // The data is split by the listed lengths, so the escaping name gets bytes 65 and
                // 66 and ok.txt gets 67 and 68, which is why ok.txt must read "CD".
                wt.Write(new byte[] { 65, 66, 67, 68 });
                wt.Seek(0, SeekOrigin.Begin);
                // Writing the real total length into the leading long lets the archive pass the
                // length check that rejects resized files.
                wt.Write(wt.BaseStream.Length);
            }
            DatabaseReader reader = new DatabaseReader();
            Assert.True(reader.Open(m_archive));
            reader.ExtractAll(Path.Combine(m_dir, "out") + Path.DirectorySeparatorChar);
            reader.Close();
            Assert.Equal("CD", File.ReadAllText(Path.Combine(m_dir, "out", "ok.txt")));
            // Resolved from out, ../evil.txt would land directly in the test folder, so its
            // absence shows the entry was skipped.
            Assert.False(File.Exists(Path.Combine(m_dir, "evil.txt")));
        }
    }
}
