using std;

/// <summary>
/// The half of Module1 that stands in for the MSVC runtime code the C++/CLI compiler put into the
/// module (C runtime calls, std::exception, std::wstring, std::vector and std::map instances), as
/// Module1_compiled.cs calls it; their work is done in stubs/MsvcRuntime (Crt, Stl). Then the
/// destructors of the native model types of stubs/ProductModel.
/// </summary>
internal partial class Module1
{
    internal static unsafe void* @new(ulong _Size) { return Crt.@new(_Size); }

    internal static unsafe void delete(void* _Ptr, ulong _Size) { Crt.delete(_Ptr, _Size); }

    internal static unsafe ulong wcslen(char* _Str) { return Crt.wcslen(_Str); }

    internal static unsafe void* memmove(void* _Dst, void* _Src, ulong _Size) { return Crt.memmove(_Dst, _Src, _Size); }

    internal static unsafe void* memcpy(void* _Dst, void* _Src, ulong _Size) { return Crt.memcpy(_Dst, _Src, _Size); }

    internal static double fabs(double _X) { return Crt.fabs(_X); }

    internal static unsafe void __ExceptionPtrCopy(void* _Dst, void* _Src) { Crt.__ExceptionPtrCopy(_Dst, _Src); }

    internal static unsafe void __ExceptionPtrDestroy(void* _Ptr) { Crt.__ExceptionPtrDestroy(_Ptr); }

    internal static unsafe void ehl(std.exception* u0) { Stl.ExceptionDestroy(u0); }

    internal static void eia() { Stl.LengthError(); }

    internal static unsafe void* ekd(ulong _Bytes) { return Crt.@new(_Bytes); }

    internal static unsafe void ejn(void* _Ptr, ulong _Bytes) { Crt.delete(_Ptr, _Bytes); }

    internal static unsafe long gfv(ulong _size) { return (long)Crt.@new(_size); }

    internal static unsafe void gez(long _ptr) { Crt.delete((void*)_ptr); }

    internal static unsafe bool ejd(std._String_val* u0) { return Stl.StringIsLarge(u0); }

    internal static unsafe void ejr(std._String_val* u0) { Stl.StringTidy(u0); }

    internal static unsafe std.basic_string* eix(std.basic_string* u0, char* _Ptr, ulong _Count) { return Stl.StringAssign(u0, _Ptr, _Count); }

    internal static unsafe std.basic_string* eix(std.basic_string* u0, std.basic_string* _Right)
    {
        return Stl.StringAssign(u0, Stl.StringChars((std._String_val*)_Right), ((std._String_val*)_Right)->_Mysize);
    }

    internal static unsafe std.basic_string* eiv(std.basic_string* u0, char* _Ptr, ulong _Count) { return Stl.StringAppend(u0, _Ptr, _Count); }

    internal static unsafe void enl(std.point_vector* u0) { Stl.VectorTidy(u0); }

    internal static unsafe void enw(std.point_vector_val* u0) { Stl.VectorInit(u0); }

    internal static unsafe qmd_point* eny(qmd_point* _First, qmd_point* _Last, qmd_point* _Dest, std.point_allocator* _Al) { return (qmd_point*)Stl.UninitializedMove(_First, _Last, _Dest); }

    internal static unsafe void eor(std.int_vector* u0, int* _Val) { Stl.VectorPush(u0, _Val, 4); }

    internal static unsafe void epf(std.int_vector* u0) { Stl.VectorTidy(u0); }

    internal static unsafe void eqc(std.int_vector_val* u0) { Stl.VectorInit(u0); }

    internal static unsafe ulong eqv(std.int_vector* u0) { return Stl.VectorCapacity(u0, 4); }

    internal static unsafe ulong eqi(std.int_vector* u0) { return ulong.MaxValue / 4; }

    internal static unsafe int* era(int* _First, int* _Last, int* _Dest, std.int_allocator* _Al) { return (int*)Stl.UninitializedMove(_First, _Last, _Dest); }

    internal static unsafe void eoz(std.profile_point_vector* u0, CQmrProfilePoint** _Val) { Stl.VectorPush(u0, _Val, 8); }

    internal static unsafe void epi(std.profile_point_vector* u0) { Stl.VectorTidy(u0); }

    internal static unsafe void eql(std.profile_point_vector_val* u0) { Stl.VectorInit(u0); }

    internal static unsafe ulong eqy(std.profile_point_vector* u0) { return Stl.VectorCapacity(u0, 8); }

    internal static unsafe ulong eqr(std.profile_point_vector* u0) { return ulong.MaxValue / 8; }

    internal static unsafe CQmrProfilePoint** erd(CQmrProfilePoint** _First, CQmrProfilePoint** _Last, CQmrProfilePoint** _Dest, std.profile_point_allocator* _Al) { return (CQmrProfilePoint**)Stl.UninitializedMove(_First, _Last, _Dest); }

    internal static unsafe void esr(std.elliptical_arc_vector* u0, qmd_elliptical_arc* _Val) { Stl.VectorPush(u0, _Val, (ulong)sizeof(qmd_elliptical_arc)); }

    internal static unsafe void exn(std.elliptical_arc_vector* u0) { Stl.VectorTidy(u0); }

    internal static unsafe void esw(std.circle_vector* u0, qmd_circle* _Val) { Stl.VectorPush(u0, _Val, (ulong)sizeof(qmd_circle)); }

    internal static unsafe void exq(std.circle_vector* u0) { Stl.VectorTidy(u0); }

    internal static unsafe void etb(std.circular_arc_vector* u0, qmd_circular_arc* _Val) { Stl.VectorPush(u0, _Val, (ulong)sizeof(qmd_circular_arc)); }

    internal static unsafe void ext(std.circular_arc_vector* u0) { Stl.VectorTidy(u0); }

    internal static unsafe void ekx(std.connection_point_tree* u0) { Stl.TreeClear((std.connection_point_tree_val*)u0); }

    internal static unsafe void eol(std.connection_point_tree_val* u0) { Stl.TreeInit(u0, (ulong)sizeof(qmd_connectionpoint)); }

    // Swaps the contents of two trees.
    internal static unsafe void eoh(std.connection_point_tree_val* u0, std.connection_point_tree_val* _Right)
    {
        std.connection_point_tree_val tmp = *u0;
        *u0 = *_Right;
        *_Right = tmp;
    }

    #region native model destructors

    internal static unsafe void gga(CGmModel* u0) { u0->primitiveCount = 0; }

    internal static unsafe void ggg(CMcSymbolModel* u0)
    {
        if (u0->primitives != null)
        {
            Crt.delete(u0->primitives);
        }
        u0->primitives = null;
        u0->primitiveCount = 0;
    }

    internal static unsafe void erm(CReadQmd* u0) { u0->state = 0; }

    internal static unsafe void gma(CFloatArray* u0)
    {
        if (u0->items != null)
        {
            Crt.delete(u0->items);
        }
        u0->items = null;
        u0->count = 0;
    }

    internal static unsafe void gru(CQmrMaterial* u0) { u0->id = 0; }

    #endregion
}
