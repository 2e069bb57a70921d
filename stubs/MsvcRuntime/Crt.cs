// Stand-in for the MSVC C runtime functions (operator new/delete, memcpy, wcslen, exception_ptr
// helpers) that the decompiled mixed-mode code calls; memory comes from the process heap.
using System;
using System.Runtime.InteropServices;

namespace std
{
    public static unsafe class Crt
    {
        public static void* @new(ulong size) { return (void*)Marshal.AllocHGlobal((IntPtr)(long)Math.Max(size, 1UL)); }
        public static void delete(void* p, ulong size) { if (p != null) Marshal.FreeHGlobal((IntPtr)p); }
        public static void delete(void* p) { delete(p, 0); }
        public static void* memcpy(void* dst, void* src, ulong n) { Buffer.MemoryCopy(src, dst, n, n); return dst; }
        public static void* memmove(void* dst, void* src, ulong n) { Buffer.MemoryCopy(src, dst, n, n); return dst; }
        public static ulong wcslen(char* s) { ulong n = 0; while (s[n] != '\0') n++; return n; }
        public static double fabs(double v) { return Math.Abs(v); }
        public static void __ExceptionPtrCopy(void* dst, void* src) { *(exception_ptr*)dst = *(exception_ptr*)src; }
        public static void __ExceptionPtrDestroy(void* p) { *(exception_ptr*)p = default(exception_ptr); }
    }
}
