// Stand-in for the native geometry-model side (CGmModel, CReadQmd, float arrays, 2D symbol models)
// of the product engine; objects live on the process heap and are freed by the delete functions.
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 16)] public struct CGmModel { public int primitiveCount; }
[StructLayout(LayoutKind.Sequential, Size = 672)] public struct CReadQmd { public int state; }

/// <summary>A counted float array.</summary>
public unsafe struct CFloatArray { public int count; public float* items; }

/// <summary>A 2D symbol model: its id, name and primitives (coordinates in mm at plot scale).</summary>
public unsafe struct CMcSymbolModel
{
    public char* symbolId;
    public char* symbolName;
    public int primitiveCount;
    public CMcsGeometricPrimitives* primitives;
}

/// <summary>One symbol primitive: its kind, points (x, y, z triples), sizes, angles and text.</summary>
public unsafe struct CMcsGeometricPrimitives
{
    public int typeId;
    public int pointCount;
    public double* coords;
    public double radius, radiusY, startAngle, endAngle, height;
    public int alignment;
    public char* text;
    public char* tag;
    public int getparsedPrimitiveTypeId() { return typeId; }
}

public static class CMcSymbolParser
{
    public enum primitiveTypeId
    {
        primitiveTypeIdLine = 1, primitiveTypeIdArc = 2, primitiveTypeIdCircle = 3, primitiveTypeIdEllipse = 4,
        primitiveTypeIdPolyLine = 5, primitiveTypeIdFilledPolygon = 6, primitiveTypeIdFilledCircle = 7,
        primitiveTypeIdText = 8, primitiveTypeIdTextAttributeValue = 9, primitiveTypeIdConnector = 10
    }
}

public static unsafe class CNativeUtils
{
    public static char* symbolId(CMcSymbolModel* sm) { return sm->symbolId; }
    public static float floatArrayItem(CFloatArray* a, int i)
    {
        if (a == null || i < 0 || i >= a->count) throw new IndexOutOfRangeException();
        return a->items[i];
    }
}

public static unsafe class NativeModule
{
    public static void DeleteGmModel(CGmModel* gm, uint flags) { Marshal.FreeHGlobal((IntPtr)gm); }
    public static void DeleteReadQmd(CReadQmd* qmd, uint flags) { Marshal.FreeHGlobal((IntPtr)qmd); }
}

public static unsafe class CModelsLib
{
    public static void MDL_Rel(CGmModel* gm, int flags) { NativeModule.DeleteGmModel(gm, (uint)flags); }
}
