// Stand-in for the MSVC C++ standard library types (std::*) that the decompiled mixed-mode code names.
// They are plain unmanaged structs, laid out as the pointer code in Module1 reads them
// (a string keeps 16 bytes of inline buffer, then size and capacity; vectors keep first/last/end).
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential)] public unsafe struct _Container_proxy { public _Container_base12* _Mycont; public _Iterator_base12* _Myfirstiter; }
    [StructLayout(LayoutKind.Sequential)] public unsafe struct _Container_base0 { }
    [StructLayout(LayoutKind.Sequential)] public unsafe struct _Container_base12 { public _Container_proxy* _Myproxy; }
    [StructLayout(LayoutKind.Sequential)] public unsafe struct _Iterator_base0 { }
    [StructLayout(LayoutKind.Sequential)] public unsafe struct _Iterator_base12 { public _Container_proxy* _Myproxy; public _Iterator_base12* _Mynextiter; }
    [StructLayout(LayoutKind.Sequential)] public unsafe struct _Fake_allocator { }
    [StructLayout(LayoutKind.Sequential)] public unsafe struct _Fake_proxy_ptr_impl { }
    [StructLayout(LayoutKind.Sequential)] public unsafe struct _Zero_then_variadic_args_t { }
    [StructLayout(LayoutKind.Sequential)] public unsafe struct _One_then_variadic_args_t { }
    [StructLayout(LayoutKind.Sequential)] public unsafe struct _Equal_allocators { }
    [StructLayout(LayoutKind.Sequential)] public unsafe struct pointer_iterator_tag { }

    /// <summary>std::exception: a vtable slot and the (message, owns-message) pair.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct exception { public void* _vftable; public sbyte* _What; public byte _DoFree; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct bad_alloc { public exception _Base; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct bad_array_new_length { public bad_alloc _Base; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct bad_cast { public exception _Base; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct bad_weak_ptr { public exception _Base; }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public unsafe struct exception_ptr { public void* _Data1; public void* _Data2; }

    /// <summary>std::wstring storage: 8 inline wide chars or a heap pointer, then size and capacity.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    public unsafe struct _String_val
    {
        [StructLayout(LayoutKind.Explicit, Size = 16)]
        public unsafe struct _Bxty { [FieldOffset(0)] public fixed char _Buf[8]; [FieldOffset(0)] public char* _Ptr; }
        /// <summary>
        /// These layouts follow MSVC with iterator debugging off. With it on, MSVC's string and
        /// vector storage start with a _Container_base12 proxy pointer, so a std::wstring takes 40
        /// bytes rather than the fixed 32 here. The vector structs below also lack that leading
        /// pointer.
        /// </summary>
        public _Bxty _Bx; public ulong _Mysize; public ulong _Myres;
    }
    [StructLayout(LayoutKind.Sequential, Size = 32)] public unsafe struct _String_pair { public _String_val _Myval2; }
    [StructLayout(LayoutKind.Sequential, Size = 32)] public unsafe struct _String_alloc { public _String_pair _Mypair; }
    [StructLayout(LayoutKind.Sequential, Size = 32)] public unsafe struct basic_string { public _String_alloc _Base; }

    /// <summary>A vector's three pointers (first, last, end of storage).</summary>
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct point_vector_val { public void* _Myfirst; public void* _Mylast; public void* _Myend; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct point_vector_pair { public point_vector_val _Myval2; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct point_vector { public point_vector_pair _Mypair; }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public unsafe struct point_vector_unique_ptr { public point_vector* _Ptr; }
    [StructLayout(LayoutKind.Sequential)] public unsafe struct point_allocator { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct int_vector_val { public int* _Myfirst; public int* _Mylast; public int* _Myend; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct int_vector_pair { public int_vector_val _Myval2; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct int_vector { public int_vector_pair _Mypair; }
    [StructLayout(LayoutKind.Sequential)] public unsafe struct int_allocator { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct profile_point_vector_val { public void** _Myfirst; public void** _Mylast; public void** _Myend; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct profile_point_vector_pair { public profile_point_vector_val _Myval2; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct profile_point_vector { public profile_point_vector_pair _Mypair; }
    [StructLayout(LayoutKind.Sequential)] public unsafe struct profile_point_allocator { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct polyface_vector_val { public void* _Myfirst; public void* _Mylast; public void* _Myend; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct polyface_vector { public polyface_vector_val _Myval; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct circle_vector { public point_vector_val _Myval; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct circular_arc_vector { public point_vector_val _Myval; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public unsafe struct elliptical_arc_vector { public point_vector_val _Myval; }

    /// <summary>A tree (std::map) keeps its head node pointer and size.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)] public unsafe struct connection_point_tree_val { public void* _Myhead; public ulong _Mysize; }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public unsafe struct connection_point_tree_pair { public connection_point_tree_val _Myval2; }
    [StructLayout(LayoutKind.Sequential, Size = 16)] public unsafe struct connection_point_tree { public connection_point_tree_pair _Mypair; }
    [StructLayout(LayoutKind.Sequential)] public unsafe struct connection_point_allocator { }
}
