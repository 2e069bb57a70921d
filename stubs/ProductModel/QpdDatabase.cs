// Stand-in for the native product database (QPD/DDQ files) of the product engine: a handle on the
// engine's record store (stubs/Qbase CQbaseFile) opened from the dictionary and data files, the
// product records read by object id, the part-class table (from the dictionary) and the function-code table.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Qbase;

/// <summary>An open product database: a handle on the record store and the dictionary's names.</summary>
public unsafe struct CQbase
{
    public IntPtr handle;

    private sealed class Database
    {
        public CQbaseFile file = new CQbaseFile();
        public Dictionary<uint, string> classNames = new Dictionary<uint, string>();
        public Dictionary<string, short> attributeIds = new Dictionary<string, short>();
    }

    private Database db { get { return handle != IntPtr.Zero ? (Database)GCHandle.FromIntPtr(handle).Target : null; } }

    /// <summary>Opens the database from its two files; read-only holds a read lock on the data.</summary>
    public bool open(string ddqFile, string qpdFile, bool readOnlyMode)
    {
        close();
        Database opened = new Database();
        if (!File.Exists(ddqFile) || !opened.file.openDatabase(ddqFile, qpdFile, false)) return false;
        foreach (string line in File.ReadAllLines(ddqFile))
        {
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length >= 2 && words[0] == "class")
            {
                opened.classNames[uint.Parse(words[1], CultureInfo.InvariantCulture)] = words.Length >= 3 ? words[2] : null;
                if (words.Length >= 5)
                    CPartFamilyData.register((CQpd.partClassId)int.Parse(words[3], CultureInfo.InvariantCulture), int.Parse(words[4], CultureInfo.InvariantCulture));
            }
            else if (words.Length >= 4 && words[0] == "attr")
                opened.attributeIds[words[3]] = short.Parse(words[1], CultureInfo.InvariantCulture);
        }
        if (readOnlyMode) opened.file.lockForRead();
        handle = GCHandle.ToIntPtr(GCHandle.Alloc(opened));
        return true;
    }

    /// <summary>
    /// Makes the product's record current: the record of that object id in a named (part) class;
    /// the dictionary's name of its class, null when the database holds no such product.
    /// </summary>
    public string productClassName(string productId)
    {
        Database d = db;
        if (d == null || productId == null) return null;
        foreach (var cls in d.classNames)
            if (cls.Value != null && d.file.fetchEqualRec(cls.Key, productId)) return cls.Value;
        return null;
    }

    /// <summary>The dictionary's id of the product's class; 0 when the database holds no such product.</summary>
    public uint productClassId(string productId)
    {
        uint classId = 0;
        return productClassName(productId) != null && db.file.getClassId(ref classId) ? classId : 0;
    }

    /// <summary>
    /// The product's text attribute by its dictionary name; a variant takes what its own record
    /// lacks from its family's record (qpdFamilyId). Null when neither holds it.
    /// </summary>
    public string productString(string productId, string attributeName)
    {
        Database d = db;
        short id, familyAttribute;
        string value = null, familyId = null;
        if (d == null || !d.attributeIds.TryGetValue(attributeName, out id) || productClassName(productId) == null) return null;
        if (d.file.getStr(id, ref value)) return value;
        return d.attributeIds.TryGetValue("qpdFamilyId", out familyAttribute) && d.file.getStr(familyAttribute, ref familyId)
            && productClassName(familyId) != null && d.file.getStr(id, ref value) ? value : null;
    }

    /// <summary>
    /// The product's geometry model into gm; the stand-in has no geometry engine to build one from
    /// the product's model data, so false.
    /// </summary>
    public bool buildGmModel(CQpd.partClassId pcId, string productId, string paramValues, CGmModel* gm, bool catMode, bool forceCATConversion)
    {
        return false;
    }

    /// <summary>
    /// The product's data block: the model file attached to the model record (a record of a class
    /// the dictionary gives no part-class name) that the product names (QmodelId_2013, else
    /// QmodelId); null when the database is not open or holds none.
    /// </summary>
    public byte[] productData(string productId)
    {
        Database d = db;
        string modelId = productString(productId, "QmodelId_2013") ?? productString(productId, "QmodelId");
        MemoryStream model = null;
        if (d == null || string.IsNullOrEmpty(modelId)) return null;
        foreach (var cls in d.classNames)
            if (cls.Value == null && d.file.fetchEqualRec(cls.Key, modelId) && d.file.getAttachment(ref model)) return model.ToArray();
        return null;
    }

    public void close()
    {
        Database d = db;
        if (d == null) return;
        d.file.closeDatabase();
        GCHandle.FromIntPtr(handle).Free();
        handle = IntPtr.Zero;
    }
}

public static class CQpd
{
    public enum partClassId { }
}

/// <summary>
/// Part class to product family (ERP) id table, as the dictionaries opened name them (class lines
/// with a part class and a family id); other classes have family 0.
/// </summary>
public static class CPartFamilyData
{
    static readonly ConcurrentDictionary<CQpd.partClassId, int> s_families = new ConcurrentDictionary<CQpd.partClassId, int>();

    internal static void register(CQpd.partClassId pc, int familyId) { s_families[pc] = familyId; }

    public static int partClassIdToERPFamilyId(CQpd.partClassId pc)
    {
        int familyId;
        return s_families.TryGetValue(pc, out familyId) ? familyId : 0;
    }
}

/// <summary>Nominal duct size in mm: width, and height for rectangular ducts (0 when round).</summary>
public struct CAD_DUCT_SIZE
{
    public short width, height;
    public CAD_DUCT_SIZE(short w) { width = w; height = 0; }
    public CAD_DUCT_SIZE(short w, short h) { width = w; height = h; }
}

public struct CQpdDuctSize
{
    public CAD_DUCT_SIZE size;
    public static implicit operator CQpdDuctSize(CAD_DUCT_SIZE s) { CQpdDuctSize d; d.size = s; return d; }
}

/// <summary>Product outer dimensions in mm.</summary>
public struct CQpdSize { public short width, height, depth; }

/// <summary>Pipe connection data of a shunt product.</summary>
public struct qpdpipeconnectioninfotype { public int connectionType; public short dimension; }

/// <summary>Function codes of heating and cooling products.</summary>
public enum EFctSec
{
    STATIONARY_HEATING_TYPE = 1, STATIONARY_HEATING_INSTANCE, STATIONARY_COOLING_TYPE, STATIONARY_COOLING_INSTANCE,
    FURNITURE_EXTERNAL_STATIONARY_HEATING_TYPE, FURNITURE_EXTERNAL_STATIONARY_HEATING_INSTANCE,
    FURNITURE_EXTERNAL_STATIONARY_COOLING_TYPE, FURNITURE_EXTERNAL_STATIONARY_COOLING_INSTANCE
}
