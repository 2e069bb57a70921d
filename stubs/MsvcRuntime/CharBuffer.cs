// Stand-in for the C++/CLI support library's (msclr) marshal_context char buffer.
namespace msclr.interop.details
{
    /// <summary>
    /// A native char buffer owned by a marshalling context node.
    /// </summary>
    public unsafe struct char_buffer
    {
        public sbyte* _ptr;
    }
}
