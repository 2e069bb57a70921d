/*
 * Holds unmanaged copies of managed strings for passing to native code, and frees them when their
 * context is disposed. marshal_as allocates a UTF-16 copy in global memory through a
 * context_node_wchar, records the node in the context's list, and returns the raw pointer. That
 * pointer stays valid until the context is disposed. context_node_char releases its buffer through
 * a native array delete.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    internal class context_node_base
    {
        public static bool _Needs_Context = true;
    }

    internal class context_node_char : context_node_base, IDisposable
    {
        private unsafe sbyte* _ptr;

        ~context_node_char()
        {
            this.Dispose(false);
        }

        private unsafe void Cleanup()
        {
            NativeMethods.deleteArray((void*)_ptr);
        }

        /// <summary>
        /// Runs the same release from Dispose and from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            Cleanup();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class context_node_wchar : context_node_base, IDisposable
    {
        private IntPtr _ip;

        /// <summary>
        /// The pointer is written through _to_object so that marshal_as can return it. A null
        /// string yields a zero pointer, which Cleanup then skips.
        /// </summary>
        public unsafe context_node_wchar(char** _to_object, string _from_object)
        {
            _ip = Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)_ip.ToPointer();
        }

        ~context_node_wchar()
        {
            this.Dispose(false);
        }

        private void Cleanup()
        {
            // Releases the buffer when the pointer is non-zero; the pointer is cleared
            // afterwards.
            if (_ip != IntPtr.Zero)
            {
                // Because the field is reset, a repeated Dispose or a later finalizer run does not
                // free the same buffer twice.
                Marshal.FreeHGlobal(_ip);
                _ip = IntPtr.Zero;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            Cleanup();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class marshal_context : IDisposable
    {
        // This is the managed list which the marshalers use to store objects.
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
        {
        }

        /// <summary>
        /// The returned pointer refers to the node's buffer and must not be used after the context
        /// is disposed.
        /// </summary>
        public unsafe char* marshal_as(string _from_object)
        {
            char* to;
            _clean_up_list.AddLast(new context_node_wchar(&to, _from_object));
            return to;
        }

        // This is where the disposal logic is performed
        protected virtual void Dispose(bool disposing)
        {
            // marshal_context has no finalizer, so buffers are freed only by an explicit Dispose
            // or by each node's own finalizer.
            if (disposing)
            {
                // The list is not cleared afterwards. A second Dispose calls each node's Dispose
                // again, which does nothing for wide nodes because their pointer is already zero.
                LinkedListNode<object> node = _clean_up_list.First;
                while (node != null)
                {
                    IDisposable disposable = node.Value as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                    node = node.Next;
                }
            }
        }

        // Call this when you are done with the resource
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public class internal_marshaler
        {
        }
    }
}
