namespace Utils
{
    /// <summary>
    /// Pipe system kind of a project system; NONE for duct systems.
    /// </summary>
    public enum PipeSystemType
    {
        NONE = 0,
    }
}
