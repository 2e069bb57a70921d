// Stand-in for the native product database (QPD/DDQ files) of the product engine: a handle that
// opens the two files, the part-class and size records, and the function-code table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>An open product database: the paths it was opened from.</summary>
public unsafe struct CQbase
{
    public int isOpen, readOnly;
    public char* qpdPath, ddqPath;

    /// <summary>Opens the database from its two files; both must exist.</summary>
    public bool open(string ddqFile, string qpdFile, bool readOnlyMode)
    {
        close();
        if (!File.Exists(ddqFile) || !File.Exists(qpdFile)) return false;
        ddqPath = (char*)Marshal.StringToHGlobalUni(ddqFile);
        qpdPath = (char*)Marshal.StringToHGlobalUni(qpdFile);
        readOnly = readOnlyMode ? 1 : 0;
        isOpen = 1;
        return true;
    }

    /// <summary>
    /// Builds the product's geometry model into gm from the database's product records; false
    /// when the database is not open or holds no such product.
    /// </summary>
    public bool buildGmModel(CQpd.partClassId pcId, string productId, string paramValues, CGmModel* gm, bool catMode, bool forceCATConversion)
    {
        if (isOpen == 0 || gm == null) return false;
        int partClass;
        CGmModel model;
        if (!CQbaseProducts.tryGet(productId, out partClass, out model)) return false;
        *gm = model;
        return true;
    }

    /// <summary>The product's data block; null when the database is not open or holds none for it.</summary>
    public byte[] productData(string productId)
    {
        return isOpen != 0 ? CQbaseProducts.data(productId) : null;
    }

    /// <summary>The part class of the product; 0 when the database is not open or has no such product.</summary>
    public int productPartClass(string productId)
    {
        int partClass;
        CGmModel model;
        return isOpen != 0 && CQbaseProducts.tryGet(productId, out partClass, out model) ? partClass : 0;
    }

    public void close()
    {
        if (qpdPath != null) Marshal.FreeHGlobal((IntPtr)qpdPath);
        if (ddqPath != null) Marshal.FreeHGlobal((IntPtr)ddqPath);
        qpdPath = ddqPath = null;
        isOpen = 0;
    }
}

/// <summary>The product records of the product database by product id: part class, geometry model and data block.</summary>
public static class CQbaseProducts
{
    private struct Record { public int partClassId; public CGmModel model; public byte[] data; }

    static readonly Dictionary<string, Record> s_products = new Dictionary<string, Record>();

    public static void add(string productId, int partClassId, CGmModel model, byte[] data = null)
    {
        s_products[productId] = new Record { partClassId = partClassId, model = model, data = data };
    }

    public static bool tryGet(string productId, out int partClassId, out CGmModel model)
    {
        Record record;
        bool found = s_products.TryGetValue(productId, out record);
        partClassId = record.partClassId;
        model = record.model;
        return found;
    }

    /// <summary>The product's stored data block; null when the product or its data is missing.</summary>
    public static byte[] data(string productId)
    {
        Record record;
        return s_products.TryGetValue(productId, out record) ? record.data : null;
    }
}

public static class CQpd
{
    public enum partClassId { }
}

/// <summary>Part class to product family (ERP) id table; classes not registered have family 0.</summary>
public static class CPartFamilyData
{
    static readonly Dictionary<CQpd.partClassId, int> s_families = new Dictionary<CQpd.partClassId, int>();

    public static void register(CQpd.partClassId pc, int familyId) { s_families[pc] = familyId; }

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
