using System;
using System.IO;
using System.IO.Compression;
using App.Archiving;
using Scheduling;
using Xunit;

namespace NormeNia.Tests
{
    public class StoreTests
    {
        /// <summary>
        /// A container holding two files under one location id is opened as the store of its
        /// kind, which lists the location and counts its files.
        /// </summary>
        [Theory]
        [InlineData(".zip", "ZipArchiveStore")]
        [InlineData(".silo", "PackedStore")]
        public void ContainerIsBrowsedByLocationThroughTheStoreOfItsKind(string extension, string storeName)
        {
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "nn-store-" + Guid.NewGuid().ToString("N"))).FullName;
            string location = Guid.NewGuid().ToString();
            string path = Path.Combine(root, "container" + extension);
            string[] files = { Path.Combine(root, "docs", "a.txt"), Path.Combine(root, "docs", "b.txt") };
            Directory.CreateDirectory(Path.Combine(root, "docs"));
            foreach (string file in files)
            {
                File.WriteAllText(file, Path.GetFileName(file));
            }
            if (extension == ".zip")
            {
                using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
                {
                    foreach (string file in files)
                    {
                        zip.CreateEntryFromFile(file, location + "/docs/" + Path.GetFileName(file));
                    }
                }
            }
            else
            {
                var silo = new PackArchive(path, PackArchive.OpenMode.Create);
                foreach (string file in files)
                {
                    silo.AddFile(location, file, true, false);
                }
                silo.Close();
            }

            Source store = Source.Create(path);

            Assert.Equal(storeName, store.GetType().Name);
            Assert.Equal(new[] { location }, store.ListNames(string.Empty));
            Assert.Equal(2, store.CountEntries(location));
            Assert.Equal(new FileInfo(path).Length, store.GetTotalSize());
            store.Refresh();
        }
    }
}
