// Stand-in for the native product geometry model engine (QMD reader: CQmodel, CQmodelRfa and the
// CQmr* records) that the mixed-mode code reached through raw pointers. Records are plain structs
// linked by pointers, so a model can be built in memory; the accessors only read those links.
// The maker's model format can't be had: buildFromProductData reads the stand-in's own plain-text
// model file (its variables and connection points; README, stubs/ProductModel).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// buildFromProductData parses the text into one CQmodel, allocated with zeroed records, whose
/// single CQmodelRfa holds every variable as an MM_TYPE_DBL value and the connection points as a
/// linked list in file order. The MSC accessors and the CQmodelRfa methods then walk these records
/// by their next or neighbour pointers, and a null pointer ends each list. In a model built here,
/// the solids, submodel references, copy arrays, design planes, profile curves and materials stay
/// null, and submodelCnt stays zero, so walks over those lists find nothing.
/// </summary>
public enum MODEL_TYPE { EC_MDL_TYPE_LCL = 1 }

/// <summary>A whole product model; detail modes are a bit set of offered modes.</summary>
public unsafe struct CQmodel
{
    public short availableDetailModes, detailMode, levelOfDetail, subLevelOfDetail, detailType;
    public CQmodelRfa* rfa;
}

/// <summary>A model (or sub-model) prepared for family conversion.</summary>
public unsafe struct CQmodelRfa
{
    public int id, familyKind, leaderParentId, parentCount;
    public MODEL_TYPE modelType;
    public CQmrSolid* firstSolid;
    public CQmrSubmodelRef* firstSubmodelRef;
    public CQmrCopyArray* firstCopyArray;
    public CQmrConnectionPoint* firstConnectionPoint;
    public CQmrDsgPlane* firstDsgPlane;
    public CQmrProfileCurve* firstProfileCurve;
    public int submodelCnt;
    public CQmodelRfa** submodels;
    public int variableCount;
    public CQmrVariable* variables;
    public int materialCount;
    public CQmrMaterial* materials;

    public int getId() { return id; }
    public int GetFamilyKind() { return familyKind; }
    public int GetLeaderParentId() { return leaderParentId; }
    public int getSubmodelCnt() { return submodelCnt; }
    public CQmrSubmodelRef* getSubmodelRef() { return firstSubmodelRef; }
    public void set(CQmodelRfa* other) { this = *other; }
    public void getSubmodel(int i, CQmodelRfa* outModel) { *outModel = *submodels[i]; }
    public CQmrDsgPlane* getDsgPlane(int planeId)
    {
        for (CQmrDsgPlane* p = firstDsgPlane; p != null; p = p->next)
            if (p->id == planeId) return p;
        return null;
    }
}

public unsafe struct CQmrDsgPlane
{
    public int id;
    public double ox, oy, oz, nx, ny, nz;
    public char* offsetVariable;
    public CQmrDsgPlane* next;
    public char* offsetVariableName() { return offsetVariable; }
}

public unsafe struct CQmrSolid
{
    public enum solidTypeId { extrusion = 1, blend = 2, revolve = 3, sweep = 4, sweptBlend = 5 }
    public int id, materialId, sweepPathId;
    public solidTypeId type;
    public double length;
    public char* existenceParam;
    public CQmrIdList* links;
    public CQmrIdList* profiles;
    public CQmrSolid* next;
}

/// <summary>A counted list of ids (profile ids of a solid, link ids).</summary>
public unsafe struct CQmrIdList { public int count; public int* ids; }

public unsafe struct CQmrProfileCurve
{
    public int id, parentId, planeId, pointCount;
    public double* points;
    public bool closed, circle;
    public CQmrProfileCurve* next;
}

public struct CQmrProfilePoint { public double x, y, z; public int id; }

public unsafe struct CQmrSubmodelRef
{
    public int id, hostPlane;
    public CQmrSubmodelRef* neighbour;
    public int getId() { return id; }
    public CQmrSubmodelRef* getNeighbour() { return neighbour; }
}

public unsafe struct CQmrCopyArray
{
    public enum arrayTypeId { linear = 1, sector = 2 }
    public int sourceId;
    public arrayTypeId type;
    public CQmrCopyArray* next;
}

public unsafe struct CQmrConnectionPoint
{
    public enum domainId { duct = 1, pipe = 2, electrical = 3 }
    public int id, hostPlaneId;
    public domainId domain;
    public bool round, sideB;
    public double ox, oy, oz, dx, dy, dz;
    public char* sizeParameter;
    public double diameter, width, height;
    public CQmrConnectionPoint* next;
}

public unsafe struct CQmrVariable
{
    public enum valueTypeId { MM_TYPE_DBL = 1, MM_TYPE_INTEGER = 2, MM_TYPE_ANGULAR = 3, MM_TYPE_BOOLEAN = 4, MM_TYPE_STRING = 5 }
    public char* name;
    public char* formula;
    public valueTypeId valueType;
    public double value;
    public char* GetName() { return name; }
    public valueTypeId GetValueType() { return valueType; }
}

[StructLayout(LayoutKind.Sequential, Size = 30)]
public struct CQmrMaterial { public int id; public byte red, green, blue, transparency, shininess; }

/// <summary>Managed accessors over the model records.</summary>
public static unsafe class MSC
{
    public static CQmrSolid* getFirstSolid(CQmodelRfa* m) { return m->firstSolid; }
    public static CQmrSolid* getNextSolid(CQmrSolid* s) { return s->next; }
    public static CQmrSolid.solidTypeId getSolidType(CQmrSolid* s) { return s->type; }
    public static int getSolidId(CQmrSolid* s) { return s->id; }
    public static double getSolidLength(CQmrSolid* s) { return s->length; }
    public static int getSweepPathId(CQmrSolid* s) { return s->sweepPathId; }
    public static CQmrIdList* getSolidProfiles(CQmrSolid* s) { return s->profiles; }
    public static int getCount(CQmrIdList* l) { return l == null ? 0 : l->count; }
    public static int getProfileIdAt(CQmrIdList* l, int i) { return l->ids[i]; }
    public static CQmrProfileCurve* getProfileCurve(CQmodelRfa* m, int id)
    {
        for (CQmrProfileCurve* c = m->firstProfileCurve; c != null; c = c->next)
            if (c->id == id) return c;
        return null;
    }
    public static int getProfileParentId(CQmrProfileCurve* c) { return c->parentId; }
    public static bool isProfileClosed(CQmrProfileCurve* c) { return c->closed; }
    public static bool isProfileCircle(CQmrProfileCurve* c) { return c->circle; }
    public static CQmrSubmodelRef* getFirstSubmodelRef(CQmodelRfa* m) { return m->firstSubmodelRef; }
    public static CQmrSubmodelRef* getNextSubmodelRef(CQmrSubmodelRef* r) { return r->neighbour; }
    public static int getSubmodelRefId(CQmrSubmodelRef* r) { return r->id; }
    public static int getHostPlane(CQmrSubmodelRef* r) { return r->hostPlane; }
    public static CQmrCopyArray* getFirstCopyArray(CQmodelRfa* m) { return m->firstCopyArray; }
    public static CQmrCopyArray* getNextCopyArray(CQmrCopyArray* a) { return a->next; }
    public static CQmrCopyArray.arrayTypeId getArrayType(CQmrCopyArray* a) { return a->type; }
    public static int getCopyArraySourceId(CQmrCopyArray* a) { return a->sourceId; }
    public static void assignCopyArray(CQmrCopyArray* dst, CQmrCopyArray* src) { *dst = *src; }
    public static CQmrConnectionPoint* getFirstConnectionPoint(CQmodelRfa* m) { return m->firstConnectionPoint; }
    public static CQmrConnectionPoint* getNextConnectionPoint(CQmrConnectionPoint* c) { return c->next; }
    public static int getConnectorId(CQmrConnectionPoint* c) { return c->id; }
    public static bool isRoundConnector(CQmrConnectionPoint* c) { return c->round; }
    public static bool isRectangularConnector(CQmrConnectionPoint* c) { return !c->round; }
    public static double getConnectorDiameter(CQmrConnectionPoint* c) { return c->diameter; }
    public static double getConnectorWidth(CQmrConnectionPoint* c) { return c->width; }
    public static double getConnectorHeight(CQmrConnectionPoint* c) { return c->height; }
}

/// <summary>Detail-level switches of a model.</summary>
public static unsafe class QmodelNative
{
    /// <summary>
    /// The model of the product data, a plain-text model file: a "qmodel name" line, variables as
    /// "D=100;L=300;" and one line a connection point, "cp id duct|pipe|electrical round|rect size
    /// [height] x y z dx dy dz [B]" (mm; a size is a number or a variable's name). Null when the
    /// data is no such model. The model has one detail level. Parameter values ("D=125;") replace
    /// those of the model's variables they name.
    /// </summary>
    public static CQmodel* buildFromProductData(IList<byte> productData, string paramValues = null)
    {
        if (productData == null) return null;
        byte[] bytes = new byte[productData.Count];
        productData.CopyTo(bytes, 0);
        var variables = new Dictionary<string, double>();
        var points = new List<string[]>();
        bool isModel = false;
        foreach (string text in Encoding.UTF8.GetString(bytes).Split('\n'))
        {
            string line = text.Trim();
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || line[0] == '#') continue;
            if (words[0] == "qmodel") isModel = true;
            else if (words[0] == "cp") points.Add(words);
            else foreach (string pair in line.Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) variables[pair.Substring(0, eq).Trim()] = double.Parse(pair.Substring(eq + 1), CultureInfo.InvariantCulture);
            }
        }
        if (!isModel) return null;
        foreach (string pair in (paramValues ?? "").Split(';'))
        {
            int eq = pair.IndexOf('=');
            if (eq > 0 && variables.ContainsKey(pair.Substring(0, eq).Trim())) variables[pair.Substring(0, eq).Trim()] = double.Parse(pair.Substring(eq + 1), CultureInfo.InvariantCulture);
        }

        CQmodel* qm = alloc<CQmodel>(1);
        qm->availableDetailModes = qm->detailType = 1;
        qm->rfa = alloc<CQmodelRfa>(1);
        CQmodelRfa* rfa = qm->rfa;
        rfa->variableCount = variables.Count;
        rfa->variables = alloc<CQmrVariable>(variables.Count);
        int i = 0;
        foreach (var variable in variables)
        {
            rfa->variables[i].name = (char*)Marshal.StringToHGlobalUni(variable.Key);
            rfa->variables[i].valueType = CQmrVariable.valueTypeId.MM_TYPE_DBL;
            rfa->variables[i++].value = variable.Value;
        }
        CQmrConnectionPoint** next = &rfa->firstConnectionPoint;
        foreach (string[] w in points)
        {
            CQmrConnectionPoint* cp = *next = alloc<CQmrConnectionPoint>(1);
            cp->id = int.Parse(w[1], CultureInfo.InvariantCulture);
            cp->domain = (CQmrConnectionPoint.domainId)Enum.Parse(typeof(CQmrConnectionPoint.domainId), w[2]);
            cp->round = w[3] == "round";
            int at = cp->round ? 5 : 6;
            if (cp->round) cp->diameter = size(w[4], variables, cp);
            else { cp->width = size(w[4], variables, cp); cp->height = size(w[5], variables, cp); }
            double[] v = new double[6];
            for (int k = 0; k < 6; k++) v[k] = double.Parse(w[at + k], CultureInfo.InvariantCulture);
            cp->ox = v[0]; cp->oy = v[1]; cp->oz = v[2]; cp->dx = v[3]; cp->dy = v[4]; cp->dz = v[5];
            cp->sideB = w.Length > at + 6 && w[at + 6] == "B";
            next = &cp->next;
        }
        return qm;
    }

    /// <summary>A size word: a number, or a variable's name (the first one named becomes the point's size parameter).</summary>
    private static double size(string word, Dictionary<string, double> variables, CQmrConnectionPoint* cp)
    {
        double value;
        if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return value;
        if (cp->sizeParameter == null) cp->sizeParameter = (char*)Marshal.StringToHGlobalUni(word);
        return variables[word];
    }

    /// <summary>Zeroed native records, as the engine hands them out (kept for the model's life).</summary>
    private static T* alloc<T>(int count) where T : unmanaged
    {
        T* p = (T*)Marshal.AllocHGlobal(Math.Max(1, count) * sizeof(T));
        for (int i = 0; i < count; i++) p[i] = default(T);
        return p;
    }

    public static short getAvailableDetailModes(CQmodel* qm) { return qm->availableDetailModes; }
    public static void setDetailLevels(CQmodel* qm, short mode, short level, short subLevel)
    {
        qm->detailMode = mode; qm->levelOfDetail = level; qm->subLevelOfDetail = subLevel;
    }
}

/// <summary>Plain 3D point of the geometry reader (24 bytes).</summary>
public struct qmd_point { public double x, y, z; }
[StructLayout(LayoutKind.Sequential, Size = 164)] public struct qmd_connectionpoint { public int id; }
[StructLayout(LayoutKind.Sequential, Size = 278)] public struct qmd_polyface { public int count; }
public struct qmd_circle { public qmd_point center; public double radius; }
public struct qmd_circular_arc { public qmd_point center; public double radius, start, end; }
public struct qmd_elliptical_arc { public qmd_point center; public double rx, ry, start, end; }

namespace Mcad200ProductAPI
{
    public enum LODLevel { LOD200 = 200, LOD300 = 300, LOD350 = 350 }
}
