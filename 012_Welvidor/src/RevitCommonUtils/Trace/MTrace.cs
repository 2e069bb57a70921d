using System;
using msclr.interop;

namespace Welvidor.RevitCommonUtils.Trace
{
    /// <summary>
    /// Sends trace messages at one of three levels to a native trace sink. Each writer returns
    /// early on a null message, then asks the native side whether tracing is on. Only if it is on
    /// does the writer format the text and marshal it into a temporary wide-character buffer owned
    /// by a marshal_context. The finally block disposes that context on every path, including the
    /// early return. The two overloads without a level use Note.
    /// </summary>
    public static class MTrace
    {
        public static readonly MTraceLevel Error = MTraceLevel.Error;
        public static readonly MTraceLevel Warning = MTraceLevel.Warning;
        public static readonly MTraceLevel Note = MTraceLevel.Note;

        public static unsafe void WriteLine(MTraceLevel level, String format, params object[] args)
        {
            if (format == null)
            {
                return;
            }

            marshal_context context = new marshal_context();

            try
            {
                if (!NativeMethods.__MTraceEnabledFunc())
                {
                    return;
                }

                // String.Format runs only when tracing is enabled, so a malformed format string
                // throws only then. The marshalled pointer is valid only until the context is
                // disposed in finally, so the native call must not keep it.
                NativeMethods.__MTraceOutput(
                    (uint)level,
                    context.marshal_as(String.Format(format, args)));
            }
            finally
            {
                context.Dispose();
            }
        }

        public static unsafe void WriteLine(MTraceLevel level, String msg)
        {
            if (msg == null)
            {
                return;
            }

            marshal_context context = new marshal_context();

            try
            {
                if (!NativeMethods.__MTraceEnabledFunc())
                {
                    return;
                }
                NativeMethods.__MTraceOutput(
                    (uint)level,
                    context.marshal_as(msg));
            }
            finally
            {
                context.Dispose();
            }
        }

        public static void WriteLine(String format, params object[] args)
        {
            WriteLine(Note, format, args);
        }

        public static void WriteLine(String msg)
        {
            WriteLine(Note, msg);
        }
    }
}
