// Stand-in for SolidEdgeFileProperties, the document-property library that ships with Solid Edge.
// It holds only the members that Edit Custom Properties calls. The custom properties of a Solid Edge
// document are the user-defined section of its "\u0005DocumentSummaryInformation" property-set stream
// (MS-OLEPS); OpenMcdf opens the compound file, and this file reads and writes that section.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using OpenMcdf;

namespace SolidEdgeFileProperties
{
    public class PropertySets : IEnumerable
    {
        private RootStorage root;
        private Properties custom;

        public void Open(string fileName, bool readOnly)
        {
            root = RootStorage.Open(fileName, FileMode.Open, readOnly ? FileAccess.Read : FileAccess.ReadWrite);
            custom = new Properties(root);
        }

        public IEnumerator GetEnumerator()
        {
            // Only the custom set comes out of this enumeration, whereas the library's
            // PropertySets also yields the document's summary, document summary, project and
            // mechanical modeling sets.
            yield return custom;
        }

        public void Save()
        {
            root.Flush();
        }

        public void Close()
        {
            if (root != null)
            {
                root.Dispose();
                root = null;
            }
        }
    }

    public class Properties : IEnumerable
    {
        private const string StreamName = "\u0005DocumentSummaryInformation";
        private static readonly Guid FmtidDocSummary = new Guid("D5CDD502-2E9C-101B-9397-08002B2CF9AE");
        private static readonly Guid FmtidUserDefined = new Guid("D5CDD505-2E9C-101B-9397-08002B2CF9AE");
        private const ushort VT_I2 = 2, VT_I4 = 3, VT_BOOL = 11, VT_LPSTR = 30, VT_LPWSTR = 31, VT_FILETIME = 64;

        private readonly Storage storage;
        private byte[] header;
        private byte[] firstSection;
        internal readonly List<Property> list = new List<Property>();

        internal Properties(Storage storage)
        {
            this.storage = storage;
            if (!storage.TryOpenStream(StreamName, out CfbStream stream))
                return;
            MemoryStream data = new MemoryStream();
            using (stream)
                stream.CopyTo(data);
            byte[] bytes = data.ToArray();
            header = Slice(bytes, 0, 24);
            for (int i = 0; i < BitConverter.ToInt32(bytes, 24); i++)
            {
                Guid fmtid = new Guid(Slice(bytes, 28 + 20 * i, 16));
                int offset = BitConverter.ToInt32(bytes, 44 + 20 * i);
                byte[] section = Slice(bytes, offset, BitConverter.ToInt32(bytes, offset));
                if (fmtid == FmtidDocSummary)
                    firstSection = section;
                else if (fmtid == FmtidUserDefined)
                    Read(section);
            }
        }

        public string Name
        {
            get { return "Custom"; }
        }

        public void Add(string name, object value)
        {
            if (list.Any(p => p.Name == name))
                throw new ArgumentException("A property named " + name + " already exists.", "name");
            uint id = list.Select(p => p.Id).Where(i => i < 0x80000000).DefaultIfEmpty(1u).Max() + 1;
            list.Add(new Property(this, id, name) { Value = value });
        }

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }

        public void Save()
        {
            List<Property> named = list.Where(p => p.Name != null).ToList();
            List<KeyValuePair<uint, byte[]>> values = new List<KeyValuePair<uint, byte[]>>();
            values.Add(new KeyValuePair<uint, byte[]>(0, Bytes(w =>
            {
                w.Write(named.Count);
                foreach (Property p in named)
                {
                    byte[] name = Encoding.UTF8.GetBytes(p.Name + "\0");
                    w.Write(p.Id);
                    w.Write(name.Length);
                    w.Write(name);
                }
            })));
            values.Add(new KeyValuePair<uint, byte[]>(1, Bytes(w => { w.Write((int)VT_I2); w.Write((ushort)65001); })));
            values.AddRange(list.Select(p => new KeyValuePair<uint, byte[]>(p.Id, p.raw ?? Bytes(w => Write(w, p.Value)))));
            byte[] user = Bytes(w =>
            {
                int offset = 8 + 8 * values.Count;
                w.Write(offset + values.Sum(v => v.Value.Length));
                w.Write(values.Count);
                foreach (KeyValuePair<uint, byte[]> v in values)
                {
                    w.Write(v.Key);
                    w.Write(offset);
                    offset += v.Value.Length;
                }
                foreach (KeyValuePair<uint, byte[]> v in values)
                    w.Write(v.Value);
            });
            byte[] first = firstSection ?? Bytes(w => { w.Write(8); w.Write(0); });
            byte[] bytes = Bytes(w =>
            {
                w.Write(header ?? new byte[] { 0xFE, 0xFF }.Concat(new byte[22]).ToArray());
                w.Write(2);
                w.Write(FmtidDocSummary.ToByteArray());
                w.Write(68);
                w.Write(FmtidUserDefined.ToByteArray());
                w.Write(68 + first.Length);
                w.Write(first);
                w.Write(user);
            });
            storage.Delete(StreamName);
            using (CfbStream stream = storage.CreateStream(StreamName))
                stream.Write(bytes, 0, bytes.Length);
        }

        private void Read(byte[] section)
        {
            var entries = Enumerable.Range(0, BitConverter.ToInt32(section, 4))
                .Select(i => new { Id = BitConverter.ToUInt32(section, 8 + 8 * i), Offset = BitConverter.ToInt32(section, 12 + 8 * i) })
                .ToList();
            var codePageEntry = entries.FirstOrDefault(e => e.Id == 1);
            int codePage = codePageEntry == null ? 1252 : BitConverter.ToUInt16(section, codePageEntry.Offset + 4);
            Encoding encoding = Encoding.GetEncoding(codePage);
            Dictionary<uint, string> names = new Dictionary<uint, string>();
            var dictionary = entries.FirstOrDefault(e => e.Id == 0);
            if (dictionary != null)
            {
                int pos = dictionary.Offset + 4;
                for (int n = BitConverter.ToInt32(section, dictionary.Offset); n > 0; n--)
                {
                    int length = BitConverter.ToInt32(section, pos + 4) * (codePage == 1200 ? 2 : 1);
                    names[BitConverter.ToUInt32(section, pos)] = encoding.GetString(section, pos + 8, length).TrimEnd('\0');
                    pos += 8 + (codePage == 1200 ? (length + 3) / 4 * 4 : length);
                }
            }
            foreach (var e in entries.Where(e => e.Id > 1))
            {
                string name;
                names.TryGetValue(e.Id, out name);
                Property property = new Property(this, e.Id, name);
                int at = e.Offset + 4;
                switch (BitConverter.ToUInt16(section, e.Offset))
                {
                    case VT_LPSTR:
                        property.Value = encoding.GetString(section, at + 4, BitConverter.ToInt32(section, at)).TrimEnd('\0');
                        break;
                    case VT_LPWSTR:
                        property.Value = Encoding.Unicode.GetString(section, at + 4, BitConverter.ToInt32(section, at) * 2).TrimEnd('\0');
                        break;
                    case VT_I4:
                        property.Value = BitConverter.ToInt32(section, at);
                        break;
                    case VT_BOOL:
                        property.Value = BitConverter.ToInt16(section, at) != 0;
                        break;
                    case VT_FILETIME:
                        property.Value = DateTime.FromFileTime(BitConverter.ToInt64(section, at));
                        break;
                    default:
                        int end = entries.Select(o => o.Offset).Where(o => o > e.Offset).DefaultIfEmpty(section.Length).Min();
                        property.raw = Slice(section, e.Offset, end - e.Offset);
                        break;
                }
                list.Add(property);
            }
        }

        private static void Write(BinaryWriter w, object value)
        {
            switch (value)
            {
                case string s:
                    w.Write((int)VT_LPWSTR);
                    w.Write(s.Length + 1);
                    w.Write(Encoding.Unicode.GetBytes(s + "\0"));
                    break;
                case int i:
                    w.Write((int)VT_I4);
                    w.Write(i);
                    break;
                case DateTime d:
                    w.Write((int)VT_FILETIME);
                    w.Write(d.ToFileTime());
                    break;
                case bool b:
                    w.Write((int)VT_BOOL);
                    w.Write((short)(b ? -1 : 0));
                    break;
                default:
                    throw new ArgumentException("A custom property holds text, a number, a date or yes/no.", "value");
            }
        }

        // What write puts down, padded to a multiple of four bytes.
        private static byte[] Bytes(Action<BinaryWriter> write)
        {
            MemoryStream data = new MemoryStream();
            BinaryWriter w = new BinaryWriter(data);
            write(w);
            while (data.Length % 4 != 0)
                w.Write((byte)0);
            return data.ToArray();
        }

        private static byte[] Slice(byte[] bytes, int offset, int count)
        {
            byte[] slice = new byte[count];
            Array.Copy(bytes, offset, slice, 0, count);
            return slice;
        }
    }

    public class Property
    {
        private readonly Properties owner;
        private object value;
        internal readonly uint Id;
        // The bytes of a property whose type this stand-in does not read, written back unchanged.
        internal byte[] raw;

        internal Property(Properties owner, uint id, string name)
        {
            this.owner = owner;
            Id = id;
            Name = name;
        }

        public string Name { get; private set; }

        public object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                raw = null;
            }
        }

        public void Delete()
        {
            owner.list.Remove(this);
        }
    }
}
