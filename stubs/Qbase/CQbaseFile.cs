// Stand-in for the maker's product-database engine Qbase (CQbaseFile): a record store kept in a plain
// text file (.qpd). The dictionary file (.ddq) names the record classes and the attributes with their
// types (str, short, float, strarray, struct with its field names); only those can be written.
// A record becomes part of the file when it is saved; each save or delete rewrites the file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Qbase
{
    public class CQbaseFile
    {
        // Locks held on each database file: owner and whether it is an update lock.
        private static readonly Dictionary<string, Dictionary<CQbaseFile, bool>> Locks = new Dictionary<string, Dictionary<CQbaseFile, bool>>();

        private readonly HashSet<uint> classes = new HashSet<uint>();
        private readonly Dictionary<short, string[]> attributes = new Dictionary<short, string[]>();
        private readonly List<CQbRecord> records = new List<CQbRecord>();
        private readonly List<Tuple<short, string, string>> filters = new List<Tuple<short, string, string>>();
        private CQbRecord current;
        private string fileName;
        private bool isOpen;

        public bool openDatabase(string ddqFileName, string qpdFileName, bool create)
        {
            try
            {
                classes.Clear();
                attributes.Clear();
                foreach (string line in File.ReadAllLines(ddqFileName))
                {
                    string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length >= 2 && words[0] == "class")
                        classes.Add(uint.Parse(words[1], CultureInfo.InvariantCulture));
                    else if (words.Length >= 3 && words[0] == "attr")
                        attributes[short.Parse(words[1], CultureInfo.InvariantCulture)] = words.Skip(2).Take(1).Concat(words.Skip(4)).ToArray();
                }
                fileName = qpdFileName;
                current = null;
                filters.Clear();
                if (create)
                {
                    records.Clear();
                    File.WriteAllText(fileName, Serialize());
                }
                else
                    Parse(File.ReadAllBytes(fileName));
                isOpen = true;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool closeDatabase()
        {
            if (!isOpen)
                return false;
            endLock();
            isOpen = false;
            current = null;
            return true;
        }

        public bool createRec(uint classId, string id)
        {
            if (!isOpen || !classes.Contains(classId) || string.IsNullOrEmpty(id) || IndexOf(classId, id) >= 0)
                return false;
            current = new CQbRecord { ClassId = classId, Id = id };
            return true;
        }

        public bool saveRec()
        {
            if (!isOpen || current == null || !CanWrite())
                return false;
            int index = IndexOf(current.ClassId, current.Id);
            if (index >= 0)
                records[index] = current.Clone(true);
            else
                records.Add(current.Clone(true));
            File.WriteAllText(fileName, Serialize());
            return true;
        }

        public bool deleteRec(uint classId, string id)
        {
            int index = IndexOf(classId, id);
            if (!isOpen || index < 0 || !CanWrite())
                return false;
            records.RemoveAt(index);
            if (current != null && current.ClassId == classId && current.Id == id)
                current = null;
            File.WriteAllText(fileName, Serialize());
            return true;
        }

        /// <summary>Makes the record of the class with the object id current; filters do not apply.</summary>
        public bool fetchEqualRec(uint classId, string id)
        {
            int index = isOpen ? IndexOf(classId, id) : -1;
            if (index < 0)
                return false;
            current = records[index].Clone(true);
            return true;
        }

        /// <summary>Makes the first record of the class that passes every filter current.</summary>
        public bool fetchFirstMember(uint classId)
        {
            CQbRecord found = records.FirstOrDefault(record => record.ClassId == classId && filters.All(filter => Passes(record, filter)));
            if (!isOpen || found == null)
                return false;
            current = found.Clone(true);
            return true;
        }

        public bool resetFilters()
        {
            filters.Clear();
            return true;
        }

        /// <summary>
        /// Operator "=" keeps records whose attribute holds the value, "" records that have the
        /// attribute and "!" records that lack it.
        /// </summary>
        public bool setFilter(short attributeId, string op, string value)
        {
            if (!attributes.ContainsKey(attributeId) || (op != "=" && op != "" && op != "!"))
                return false;
            filters.Add(Tuple.Create(attributeId, op, value));
            return true;
        }

        public bool getObjId(ref string id)
        {
            if (current == null)
                return false;
            id = current.Id;
            return true;
        }

        public bool setObjId(string id)
        {
            if (current == null || string.IsNullOrEmpty(id))
                return false;
            current.Id = id;
            return true;
        }

        public bool getClassId(ref uint classId)
        {
            if (current == null)
                return false;
            classId = current.ClassId;
            return true;
        }

        public bool getStr(short attributeId, ref string value)
        {
            string[] tokens = Get(attributeId, "str");
            if (tokens == null)
                return false;
            value = tokens[0];
            return true;
        }

        public bool setStr(short attributeId, string value)
        {
            return value != null && Set(attributeId, "str", new[] { value });
        }

        public bool getShort(short attributeId, ref short value)
        {
            string[] tokens = Get(attributeId, "short");
            if (tokens == null)
                return false;
            value = short.Parse(tokens[0], CultureInfo.InvariantCulture);
            return true;
        }

        public bool setShort(short attributeId, short value)
        {
            return Set(attributeId, "short", new[] { Format(value) });
        }

        public bool getFloat(short attributeId, ref float value)
        {
            string[] tokens = Get(attributeId, "float");
            if (tokens == null)
                return false;
            value = float.Parse(tokens[0], CultureInfo.InvariantCulture);
            return true;
        }

        public bool setFloat(short attributeId, float value)
        {
            return Set(attributeId, "float", new[] { Format(value) });
        }

        public bool getStrArray(short attributeId, ref string[] values)
        {
            string[] tokens = Get(attributeId, "strarray");
            if (tokens == null)
                return false;
            values = tokens.ToArray();
            return true;
        }

        public bool setStrArray(short attributeId, string[] values)
        {
            return values != null && !values.Contains(null) && Set(attributeId, "strarray", values.ToArray());
        }

        /// <summary>Returns the first element of a struct attribute, or null when the record lacks it.</summary>
        public object getStruct(short attributeId, Type type)
        {
            Array values = getStructArray(attributeId, type);
            return values == null || values.Length == 0 ? null : values.GetValue(0);
        }

        public bool setStruct(short attributeId, object value)
        {
            return value != null && setStructArray(attributeId, new[] { value });
        }

        /// <summary>Returns the elements of a struct attribute as an array of the type, or null when the record lacks it.</summary>
        public Array getStructArray(short attributeId, Type type)
        {
            string[] tokens = Get(attributeId, "struct");
            if (tokens == null)
                return null;
            string[] fields = attributes[attributeId].Skip(1).ToArray();
            Array values = Array.CreateInstance(type, tokens.Length / fields.Length);
            for (int i = 0; i < values.Length; i++)
            {
                object value = Activator.CreateInstance(type);
                for (int f = 0; f < fields.Length; f++)
                {
                    FieldInfo field = type.GetField(fields[f]);
                    field.SetValue(value, Convert.ChangeType(tokens[i * fields.Length + f], field.FieldType, CultureInfo.InvariantCulture));
                }
                values.SetValue(value, i);
            }
            return values;
        }

        public bool setStructArray(short attributeId, Array values)
        {
            string[] def;
            if (values == null || !attributes.TryGetValue(attributeId, out def) || def[0] != "struct")
                return false;
            List<string> tokens = new List<string>();
            foreach (object value in values)
            {
                foreach (string name in def.Skip(1))
                {
                    FieldInfo field = value?.GetType().GetField(name);
                    if (field == null)
                        return false;
                    tokens.Add(Format(field.GetValue(value)));
                }
            }
            return Set(attributeId, "struct", tokens.ToArray());
        }

        public bool removeAttribute(short attributeId)
        {
            return current != null && current.Values.Remove(attributeId);
        }

        public bool getAttachment(ref MemoryStream stream)
        {
            if (current == null || current.Attachment == null)
                return false;
            stream = new MemoryStream(current.Attachment.ToArray());
            return true;
        }

        public bool setAttachment(MemoryStream stream)
        {
            if (current == null || stream == null)
                return false;
            current.Attachment = stream.ToArray();
            return true;
        }

        /// <summary>A read lock keeps every holder from writing; other readers may join.</summary>
        public bool lockForRead()
        {
            return Lock(false);
        }

        /// <summary>An update lock is held alone.</summary>
        public bool lockForUpdate()
        {
            return Lock(true);
        }

        public bool endLock()
        {
            lock (Locks)
            {
                Dictionary<CQbaseFile, bool> holders;
                return fileName != null && Locks.TryGetValue(fileName, out holders) && holders.Remove(this);
            }
        }

        /// <summary>Copies the current record without its attachment.</summary>
        public bool copyRecTo(ref CQbRecord record)
        {
            if (current == null)
                return false;
            record = current.Clone(false);
            return true;
        }

        /// <summary>Makes a copy of the record current, when this dictionary knows its class and attributes.</summary>
        public bool copyRecFrom(CQbRecord record)
        {
            if (!isOpen || record == null || !classes.Contains(record.ClassId) || !record.Values.Keys.All(attributes.ContainsKey))
                return false;
            current = record.Clone(true);
            return true;
        }

        /// <summary>Writes the whole database into the stream, positioned at its start.</summary>
        public bool writeStreamBuffer(ref MemoryStream stream)
        {
            if (!isOpen)
                return false;
            if (stream == null)
                stream = new MemoryStream();
            byte[] bytes = Encoding.UTF8.GetBytes(Serialize());
            stream.Write(bytes, 0, bytes.Length);
            stream.Position = 0;
            return true;
        }

        /// <summary>Reads a whole database from the stream; no dictionary is needed to hold or write it.</summary>
        public bool readStreamBuffer(MemoryStream stream)
        {
            try
            {
                Parse(stream.ToArray());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool writeStreamFile(string qpdFileName)
        {
            try
            {
                File.WriteAllText(qpdFileName, Serialize());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private int IndexOf(uint classId, string id)
        {
            return records.FindIndex(record => record.ClassId == classId && record.Id == id);
        }

        private string[] Get(short attributeId, string type)
        {
            string[] def, tokens;
            if (current == null || !attributes.TryGetValue(attributeId, out def) || def[0] != type || !current.Values.TryGetValue(attributeId, out tokens))
                return null;
            return tokens;
        }

        private bool Set(short attributeId, string type, string[] tokens)
        {
            string[] def;
            if (current == null || !attributes.TryGetValue(attributeId, out def) || def[0] != type)
                return false;
            current.Values[attributeId] = tokens;
            return true;
        }

        private static bool Passes(CQbRecord record, Tuple<short, string, string> filter)
        {
            string[] tokens;
            bool has = record.Values.TryGetValue(filter.Item1, out tokens);
            if (filter.Item2 == "!")
                return !has;
            if (filter.Item2 == "")
                return has;
            return has && tokens.Length == 1 && tokens[0] == filter.Item3;
        }

        private bool CanWrite()
        {
            lock (Locks)
            {
                Dictionary<CQbaseFile, bool> holders;
                if (!Locks.TryGetValue(fileName, out holders))
                    return true;
                bool update;
                return holders.TryGetValue(this, out update) ? update : holders.Count == 0;
            }
        }

        private bool Lock(bool update)
        {
            if (!isOpen)
                return false;
            lock (Locks)
            {
                Dictionary<CQbaseFile, bool> holders;
                if (!Locks.TryGetValue(fileName, out holders))
                    Locks[fileName] = holders = new Dictionary<CQbaseFile, bool>();
                if (holders.ContainsKey(this) || holders.Values.Any(held => held) || (update && holders.Count > 0))
                    return false;
                holders[this] = update;
                return true;
            }
        }

        private static string Format(object value)
        {
            if (value is float)
                return ((float)value).ToString("R", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        // File layout, one line each, tab separated: "R class id" starts a record, "A attribute
        // tokens..." holds a value, "@ base64" the attachment; "#" lines are comments.
        private string Serialize()
        {
            StringBuilder text = new StringBuilder();
            foreach (CQbRecord record in records)
            {
                text.Append("R\t").Append(record.ClassId).Append('\t').Append(Escape(record.Id)).Append('\n');
                foreach (var value in record.Values)
                    text.Append("A\t").Append(value.Key).Append(string.Concat(value.Value.Select(token => "\t" + Escape(token)))).Append('\n');
                if (record.Attachment != null)
                    text.Append("@\t").Append(Convert.ToBase64String(record.Attachment)).Append('\n');
            }
            return text.ToString();
        }

        private void Parse(byte[] bytes)
        {
            List<CQbRecord> read = new List<CQbRecord>();
            foreach (string line in Encoding.UTF8.GetString(bytes).Split('\n'))
            {
                string[] parts = line.TrimEnd('\r').Split('\t');
                if (parts[0] == "R")
                    read.Add(new CQbRecord { ClassId = uint.Parse(parts[1], CultureInfo.InvariantCulture), Id = Unescape(parts[2]) });
                else if (parts[0] == "A")
                    read.Last().Values[short.Parse(parts[1], CultureInfo.InvariantCulture)] = parts.Skip(2).Select(Unescape).ToArray();
                else if (parts[0] == "@")
                    read.Last().Attachment = Convert.FromBase64String(parts[1]);
                else if (parts[0] != "" && !parts[0].StartsWith("#"))
                    throw new InvalidDataException(line);
            }
            records.Clear();
            records.AddRange(read);
        }

        private static string Escape(string token)
        {
            return token.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string token)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; i < token.Length; i++)
            {
                char c = token[i];
                if (c == '\\' && i + 1 < token.Length)
                {
                    c = token[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                text.Append(c);
            }
            return text.ToString();
        }
    }
}
