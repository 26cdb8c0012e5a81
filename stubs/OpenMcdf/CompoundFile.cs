// Stand-in: the OpenMcdf 2.x calls the code makes (CompoundFile, CFStorage, CFStream, CFItem),
// handed on to OpenMcdf 3.3.0, which the registry serves. A missing entry comes back as null,
// as the callers test for.
using System;
using System.IO;

namespace OpenMcdf
{
    /// <summary>
    /// Reads the whole file into memory before opening it. Each GetStream or GetStorage call wraps
    /// the entry it finds in a new object, and VisitEntries walks storages depth-first through
    /// those wrappers.
    /// </summary>
    public class CompoundFile
    {
        public CFStorage RootStorage { get; }

        public CompoundFile(string fileName)
        {
            RootStorage = new CFStorage(OpenMcdf.RootStorage.Open(new MemoryStream(File.ReadAllBytes(fileName))), string.Empty);
        }
    }

    public class CFItem
    {
        public string Name { get; }
        public bool IsStorage { get; }

        internal CFItem(string name, bool isStorage)
        {
            Name = name;
            IsStorage = isStorage;
        }
    }

    public class CFStorage : CFItem
    {
        private readonly Storage storage;

        internal CFStorage(Storage storage, string name) : base(name, true)
        {
            this.storage = storage;
        }

        public CFStream GetStream(string name)
        {
            TryGetStream(name, out CFStream stream);
            return stream;
        }

        public CFStorage GetStorage(string name)
        {
            TryGetStorage(name, out CFStorage child);
            return child;
        }

        public bool TryGetStream(string name, out CFStream stream)
        {
            stream = storage.TryOpenStream(name, out CfbStream found) ? new CFStream(found, name) : null;
            return stream != null;
        }

        public bool TryGetStorage(string name, out CFStorage child)
        {
            child = storage.TryOpenStorage(name, out Storage found) ? new CFStorage(found, name) : null;
            return child != null;
        }

        public void VisitEntries(Action<CFItem> action, bool recursive)
        {
            foreach (EntryInfo entry in storage.EnumerateEntries())
            {
                bool isStorage = entry.Type == EntryType.Storage;
                action(new CFItem(entry.Name, isStorage));
                if (recursive && isStorage)
                {
                    GetStorage(entry.Name).VisitEntries(action, true);
                }
            }
        }
    }

    public class CFStream : CFItem
    {
        private readonly CfbStream stream;

        internal CFStream(CfbStream stream, string name) : base(name, false)
        {
            this.stream = stream;
        }

        public byte[] GetData()
        {
            using (var copy = new MemoryStream())
            {
                stream.Position = 0;
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}
