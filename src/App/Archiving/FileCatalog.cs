using System;
using System.Collections.Generic;
using System.IO;
using a;
using ArchiveStorage;
using NormeNia;

namespace App.Archiving
{
    /// <summary>
    /// The verify state of each file of an archive run, by index position. It is written after
    /// the catalog prefix as a line with the number of records, then one line per verified file
    /// holding position, result and verify time ticks.
    /// </summary>
    internal class FileCatalog
    {
        private const char FieldSeparator = ',';

        private readonly Dictionary<int, VerifyResultArgs> results = new Dictionary<int, VerifyResultArgs>();

        // Archive run the catalog belongs to
        internal BackupArchive Archive;

        internal FileCatalog(BackupArchive archive)
        {
            Archive = archive;
        }

        /// <summary>
        /// Reads a catalog written by SaveCatalog; the owner is set afterwards through Archive. A
        /// file without the end marker, or with content after it, throws.
        /// </summary>
        internal FileCatalog(StreamReader reader)
        {
            ArchiveSource.ReadSection(reader, Messages.hnf(), header =>
            {
                int count = int.Parse(header);
                for (int i = 0; i < count; i++)
                {
                    string[] fields = reader.ReadLine().Split(FieldSeparator);
                    var result = (FileVerifyResult)Enum.Parse(typeof(FileVerifyResult), fields[1]);
                    results[int.Parse(fields[0])] = new VerifyResultArgs(result, new DateTime(long.Parse(fields[2])));
                }
            });
        }

        /// <summary>
        /// Writes the records after the catalog prefix.
        /// </summary>
        internal void WriteTo(StreamWriter writer)
        {
            lock (results)
            {
                writer.Write(results.Count.ToString());
                foreach (KeyValuePair<int, VerifyResultArgs> record in results)
                {
                    writer.WriteLine();
                    writer.Write(record.Key.ToString() + FieldSeparator + record.Value.Result.ToString() + FieldSeparator + record.Value.VerifiedAt.Ticks.ToString());
                }
            }
        }

        /// <summary>
        /// Records the verify result of the file at a position of the index.
        /// </summary>
        internal void SetResult(ArchiveSource index, int position, VerifyResultArgs result)
        {
            lock (results)
            {
                results[position] = result;
            }
        }

        /// <summary>
        /// The verify result of the file at a position, or null when it was never verified.
        /// </summary>
        internal VerifyResultArgs GetResult(int position)
        {
            lock (results)
            {
                results.TryGetValue(position, out VerifyResultArgs result);
                return result;
            }
        }
    }
}
