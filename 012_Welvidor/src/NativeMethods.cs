using System;
using System.Runtime.InteropServices;

/// <summary>
/// The native trace switch and output, and the char-array release used by msclr's context nodes.
/// </summary>
internal static unsafe class NativeMethods
{
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __MTraceEnabledFunc()
    {
        return Module1.__MTraceEnabledFunc();
    }

    internal static void __MTraceOutput(uint level, char* msg)
    {
        System.Diagnostics.Trace.WriteLine(new string(msg), ((Welvidor.RevitCommonUtils.Trace.MTraceLevel)level).ToString());
    }

    internal static void deleteArray(void* p)
    {
        std.Crt.delete(p);
    }
}
