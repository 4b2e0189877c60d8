/*
 * Packs the files of directories into one archive file and reads them back out. DatabaseWriter
 * collects paths in a SortedList keyed by file name. CreateDatabase writes a header (8-byte total
 * length, 4-byte version, 4-byte count), then a name/length table in key order, then every file's
 * bytes back to back in that same order, and finally overwrites the length field.
 * DatabaseReader.Open compares that stored length with the real file length and rebuilds each
 * entry's offset by summing the sizes before it. It keeps a stream open for getfile, getStream and
 * ExtractAll until Close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace createdatabase
{
    public class FileData
    {
        /// <summary>
        /// Relative to the start of the data area, not the archive; readers add m_BaseOffset.
        /// </summary>
        public long Offset;
        public long Size;
    }

    public class DatabaseWriter
    {
        /// <summary>
        /// Key is the bare file name, value the full path; both loops in CreateDatabase walk it in
        /// the same sorted order, which is what lets the reader derive offsets from sizes alone.
        /// </summary>
        SortedList m_FileList;

        public DatabaseWriter()
        {
            m_FileList = new SortedList();
        }

        /// <summary>
        /// Directory.GetFiles with no search option returns only the top level, so subdirectories
        /// are not entered.
        /// </summary>
        public void AddDirectory(string directory)
        {
            string[] exFiles = Directory.GetFiles(directory);
            foreach (string exFile in exFiles)
            {
                AddFile(exFile);
            }
        }

        public void AddFile(string file)
        {
            // The archive keeps only the file name, so SortedList.Add throws on a name that was
            // already added, from this folder or another.
            m_FileList.Add(Path.GetFileName(file), file);
        }

        public void CreateDatabase(string databaseFile, int version)
        {
            byte[] bdata = new byte[1024];

            // CreateNew throws if databaseFile already exists.
            BinaryWriter wt = new BinaryWriter(new FileStream(databaseFile, FileMode.CreateNew));

            long databaseSize = 0;

            // Written as zero now and replaced at the end, once the final length is known.
            wt.Write(databaseSize);  // 8 Bytes  File size placeholder
            wt.Write(version);  // 4 Bytes  Version
            wt.Write(m_FileList.Count);// 4 Bytes  # of Files

            foreach (DictionaryEntry de in m_FileList)
            {
                string s = de.Value.ToString ();
                FileInfo f = new FileInfo(s);
                // BinaryWriter.Write(string) adds a length prefix, which ReadString in Open
                // expects.
                wt.Write(f.Name);
                wt.Write(f.Length);
            }

            // Data follows in table order with no padding, so sizes 10 and 20 give offsets 0 and
            // 10.
            foreach (DictionaryEntry de in m_FileList)
            {
                string s = de.Value.ToString();
                FileStream rd = new FileStream(s, FileMode.Open, FileAccess.Read);

                int len = 0;
                do
                {
                    len = rd.Read(bdata, 0, bdata.Length);
                    if (len > 0)
                    {
                        wt.Write(bdata, 0, len);
                    }
                }
                while (len > 0);
                rd.Close();
            }
            wt.Close();

            {
                // FileMode.Open does not truncate, so writing 8 bytes replaces only the
                // placeholder.
                FileInfo f = new FileInfo(databaseFile);
                databaseSize = f.Length;
                wt = new BinaryWriter(new FileStream(databaseFile, FileMode.Open ));
                wt.Write(databaseSize);
                wt.Close();                    
            }
        }
    }

    public class DatabaseReader
    {
        int m_Version;
        SortedList m_FileList;
        int m_BaseOffset;
        FileStream m_dataStream;

		public int Version
		{
			get { return (m_Version); }
		}
		

        public DatabaseReader()
        {
            m_FileList = null;
            m_dataStream = null;
        }

        public bool Open(string databasepath)
        {

            m_FileList = new SortedList();

            BinaryReader rd = null;
            m_dataStream = null;

            try
            {
                FileInfo f = new FileInfo ( databasepath);
                rd = new BinaryReader(new FileStream(databasepath, FileMode.Open, FileAccess.Read));
                // Running offset: sizes 100, 50, 30 give offsets 0, 100, 150.
                long index = 0;
                long fileSize = rd.ReadInt64();
                if ( fileSize != f.Length )
                {
                    rd.Close();
                    return(false);
                }
                m_Version = rd.ReadInt32();
                int len = rd.ReadInt32();
                for (int i = 0; i < len; i++)
                {
                    string filename = rd.ReadString();
                    FileData fm = new FileData();
                    fm.Size = rd.ReadInt64();
                    fm.Offset = index;
                    index += fm.Size;
                    m_FileList.Add(filename, fm);
                }
                // Position just after the table is where the data area begins.
                m_BaseOffset = (int)rd.BaseStream.Position;
                rd.Close();

                // The header reader is closed; this second stream stays open for later extraction.
                m_dataStream = new FileStream(databasepath, FileMode.Open, FileAccess.Read);
            }
            catch (Exception)
            {
                // Any read failure, such as a truncated header, lands here and Open returns false.
                if (rd != null)
                {
                    rd.Close();
                    rd = null;
                }
                if (m_dataStream != null)
                {
                    m_dataStream.Close();
                    m_dataStream = null;
                }
                return (false);
            }

            return (true);
        }

        public void getfile(string filename, string targetFile)
        {
            // A name not in the table is ignored and no target file is written.
            if (m_FileList.Contains(filename))
            {
                FileData fm = (FileData)m_FileList[filename];
                byte[] b = new byte[fm.Size];
                m_dataStream.Seek(fm.Offset + m_BaseOffset, SeekOrigin.Begin);
                m_dataStream.Read(b, 0, (int)fm.Size);


                FileStream f;
                // An existing target is truncated and overwritten; otherwise a new file is
                // created.
                if (File.Exists(targetFile))
                {
                    f = new FileStream(targetFile, FileMode.Truncate);
                }
                else
                {
                    f = new FileStream(targetFile, FileMode.CreateNew);
                }
                
                f.Write(b, 0, (int)fm.Size);
                f.Flush();
                f.Close();
            }
        }

        public void ExtractAll(string targetpath)
        {
            foreach (DictionaryEntry de in m_FileList)
            {
                string s = de.Key.ToString();
                if (!IsPlainFileName(s))
                {
                    continue;
                }
                // targetpath is joined by plain concatenation, so it must end with a separator;
                // names failing IsPlainFileName are skipped so each output lands directly in
                // targetpath.
                getfile(s, targetpath + s);
            }
        }

        private static bool IsPlainFileName(string name)
        {
            if (name.Length == 0 || name == "." || name == "..")
            {
                return false;
            }
            // On Windows the volume separator is a colon, so names like "C:x" are rejected too.
            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar, Path.VolumeSeparatorChar };
            return name.IndexOfAny(separators) < 0 && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        public Stream getStream(string filename)
        {
            // No Contains check here: the SortedList indexer gives null for a missing name, and
            // fm.Size then throws.
            FileData fm = (FileData)m_FileList[filename];
            byte[] b = new byte[fm.Size];
            m_dataStream.Seek(fm.Offset + m_BaseOffset, SeekOrigin.Begin);
            m_dataStream.Read(b, 0, (int)fm.Size);

            return new MemoryStream(b);
        }

        /// <summary>
        /// Both fields are nulled, so a second call does nothing; later reads need a new Open.
        /// </summary>
        public void Close ()
        {
            if ( m_FileList != null )
            {
                m_FileList.Clear ();
                m_FileList = null;
            }

            if (m_dataStream != null)
            {
                m_dataStream.Close ();
                m_dataStream = null;
            }
        }
    }


}
