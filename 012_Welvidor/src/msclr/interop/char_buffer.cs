namespace msclr.interop.details
{
    /// <summary>
    /// A native char buffer owned by a marshalling context node.
    /// </summary>
    internal unsafe struct char_buffer
    {
        public sbyte* _ptr;
    }
}
