using System;
using std;

/// <summary>
/// The runtime half of the module's functions that Module1_compiled.cs calls: heap and memory
/// primitives, std::wstring storage (8 inline chars, then a heap buffer), vector storage (first,
/// last, end of storage) and tree nodes (left, parent, right, colour, is-nil, then the value).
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

    // std::exception destructor: frees the message it owns.
    internal static unsafe void ehl(std.exception* u0)
    {
        if (u0->_DoFree != 0 && u0->_What != null)
        {
            Crt.delete(u0->_What);
        }
        u0->_What = null;
        u0->_DoFree = 0;
    }

    // Length error of a container that would grow past its maximum size.
    internal static void eia()
    {
        throw new OverflowException("vector too long");
    }

    internal static unsafe void* ekd(ulong _Bytes) { return Crt.@new(_Bytes); }

    internal static unsafe void ejn(void* _Ptr, ulong _Bytes) { Crt.delete(_Ptr, _Bytes); }

    internal static unsafe long gfv(ulong _size) { return (long)Crt.@new(_size); }

    internal static unsafe void gez(long _ptr) { Crt.delete((void*)_ptr); }

    #region std::wstring

    // The string keeps its chars on the heap once it needs more than 7 and the terminator.
    internal static unsafe bool ejd(std._String_val* u0) { return u0->_Myres > 7; }

    internal static unsafe void ejr(std._String_val* u0)
    {
        u0->_Mysize = 0;
        u0->_Myres = 7;
        *(char*)&u0->_Bx = '\0';
    }

    private static unsafe char* stringChars(std._String_val* v)
    {
        return ejd(v) ? v->_Bx._Ptr : (char*)&v->_Bx;
    }

    private static unsafe char* stringReserve(std._String_val* v, ulong count)
    {
        if (count > v->_Myres)
        {
            ulong capacity = count | 7;
            char* chars = (char*)Crt.@new((capacity + 1) * 2);
            Crt.memcpy(chars, stringChars(v), (v->_Mysize + 1) * 2);
            if (ejd(v))
            {
                Crt.delete(v->_Bx._Ptr);
            }
            v->_Bx._Ptr = chars;
            v->_Myres = capacity;
        }
        return stringChars(v);
    }

    // assign(_Ptr, _Count)
    internal static unsafe std.basic_string* eix(std.basic_string* u0, char* _Ptr, ulong _Count)
    {
        std._String_val* v = (std._String_val*)u0;
        char* chars = stringReserve(v, _Count);
        Crt.memmove(chars, _Ptr, _Count * 2);
        chars[_Count] = '\0';
        v->_Mysize = _Count;
        return u0;
    }

    // assign(_Right)
    internal static unsafe std.basic_string* eix(std.basic_string* u0, std.basic_string* _Right)
    {
        std._String_val* right = (std._String_val*)_Right;
        return eix(u0, stringChars(right), right->_Mysize);
    }

    // append(_Ptr, _Count)
    internal static unsafe std.basic_string* eiv(std.basic_string* u0, char* _Ptr, ulong _Count)
    {
        std._String_val* v = (std._String_val*)u0;
        ulong size = v->_Mysize;
        char* chars = stringReserve(v, size + _Count);
        Crt.memmove(chars + size, _Ptr, _Count * 2);
        chars[size + _Count] = '\0';
        v->_Mysize = size + _Count;
        return u0;
    }

    #endregion

    #region std::vector

    private static unsafe void vectorInit(void* vec)
    {
        byte** v = (byte**)vec;
        v[0] = v[1] = v[2] = null;
    }

    private static unsafe void vectorTidy(void* vec)
    {
        byte** v = (byte**)vec;
        if (v[0] != null)
        {
            Crt.delete(v[0]);
        }
        vectorInit(vec);
    }

    private static unsafe void vectorPush(void* vec, void* _Val, ulong size)
    {
        byte** v = (byte**)vec;
        if (v[1] == v[2])
        {
            ulong count = (ulong)(v[1] - v[0]) / size;
            ulong capacity = count == 0 ? 1 : count + count / 2 + 1;
            byte* items = (byte*)Crt.@new(capacity * size);
            if (count > 0)
            {
                Crt.memmove(items, v[0], count * size);
                Crt.delete(v[0]);
            }
            v[0] = items;
            v[1] = items + count * size;
            v[2] = items + capacity * size;
        }
        Crt.memcpy(v[1], _Val, size);
        v[1] += size;
    }

    private static unsafe ulong vectorCapacity(void* vec, ulong size)
    {
        byte** v = (byte**)vec;
        return (ulong)(v[2] - v[0]) / size;
    }

    private static unsafe byte* uninitializedMove(byte* _First, byte* _Last, byte* _Dest)
    {
        ulong bytes = (ulong)(_Last - _First);
        Crt.memmove(_Dest, _First, bytes);
        return _Dest + bytes;
    }

    internal static unsafe void enl(std.point_vector* u0) { vectorTidy(u0); }

    internal static unsafe void enw(std.point_vector_val* u0) { vectorInit(u0); }

    internal static unsafe qmd_point* eny(qmd_point* _First, qmd_point* _Last, qmd_point* _Dest, std.point_allocator* _Al)
    {
        return (qmd_point*)uninitializedMove((byte*)_First, (byte*)_Last, (byte*)_Dest);
    }

    internal static unsafe void eor(std.int_vector* u0, int* _Val) { vectorPush(u0, _Val, 4); }

    internal static unsafe void epf(std.int_vector* u0) { vectorTidy(u0); }

    internal static unsafe void eqc(std.int_vector_val* u0) { vectorInit(u0); }

    internal static unsafe ulong eqv(std.int_vector* u0) { return vectorCapacity(u0, 4); }

    internal static unsafe ulong eqi(std.int_vector* u0) { return ulong.MaxValue / 4; }

    internal static unsafe int* era(int* _First, int* _Last, int* _Dest, std.int_allocator* _Al)
    {
        return (int*)uninitializedMove((byte*)_First, (byte*)_Last, (byte*)_Dest);
    }

    internal static unsafe void eoz(std.profile_point_vector* u0, CQmrProfilePoint** _Val) { vectorPush(u0, _Val, 8); }

    internal static unsafe void epi(std.profile_point_vector* u0) { vectorTidy(u0); }

    internal static unsafe void eql(std.profile_point_vector_val* u0) { vectorInit(u0); }

    internal static unsafe ulong eqy(std.profile_point_vector* u0) { return vectorCapacity(u0, 8); }

    internal static unsafe ulong eqr(std.profile_point_vector* u0) { return ulong.MaxValue / 8; }

    internal static unsafe CQmrProfilePoint** erd(CQmrProfilePoint** _First, CQmrProfilePoint** _Last, CQmrProfilePoint** _Dest, std.profile_point_allocator* _Al)
    {
        return (CQmrProfilePoint**)uninitializedMove((byte*)_First, (byte*)_Last, (byte*)_Dest);
    }

    internal static unsafe void esr(std.elliptical_arc_vector* u0, qmd_elliptical_arc* _Val) { vectorPush(u0, _Val, (ulong)sizeof(qmd_elliptical_arc)); }

    internal static unsafe void exn(std.elliptical_arc_vector* u0) { vectorTidy(u0); }

    internal static unsafe void esw(std.circle_vector* u0, qmd_circle* _Val) { vectorPush(u0, _Val, (ulong)sizeof(qmd_circle)); }

    internal static unsafe void exq(std.circle_vector* u0) { vectorTidy(u0); }

    internal static unsafe void etb(std.circular_arc_vector* u0, qmd_circular_arc* _Val) { vectorPush(u0, _Val, (ulong)sizeof(qmd_circular_arc)); }

    internal static unsafe void ext(std.circular_arc_vector* u0) { vectorTidy(u0); }

    #endregion

    #region std::map of connection points

    private const int k_nodeValueOffset = 32;

    private static unsafe void treeErase(byte* node)
    {
        while (node != null && node[25] == 0)
        {
            treeErase(*(byte**)(node + 16));
            byte* left = *(byte**)node;
            Crt.delete(node);
            node = left;
        }
    }

    // Erases every node; the head stays, linked to itself.
    internal static unsafe void ekx(std.connection_point_tree* u0)
    {
        std.connection_point_tree_val* v = (std.connection_point_tree_val*)u0;
        byte* head = (byte*)v->_Myhead;
        if (head == null)
        {
            return;
        }
        treeErase(*(byte**)(head + 8));
        *(byte**)head = *(byte**)(head + 8) = *(byte**)(head + 16) = head;
        v->_Mysize = 0;
    }

    // Creates the head of an empty tree.
    internal static unsafe void eol(std.connection_point_tree_val* u0)
    {
        byte* head = (byte*)Crt.@new((ulong)(k_nodeValueOffset + sizeof(qmd_connectionpoint)));
        *(byte**)head = *(byte**)(head + 8) = *(byte**)(head + 16) = head;
        head[24] = 1;
        head[25] = 1;
        u0->_Myhead = head;
        u0->_Mysize = 0;
    }

    // Swaps the contents of two trees.
    internal static unsafe void eoh(std.connection_point_tree_val* u0, std.connection_point_tree_val* _Right)
    {
        std.connection_point_tree_val tmp = *u0;
        *u0 = *_Right;
        *_Right = tmp;
    }

    #endregion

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
