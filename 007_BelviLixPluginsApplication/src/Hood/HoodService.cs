namespace BelviLix.Plugins.Application.Hood
{
    /// <summary>
    /// The platform's side of the hood plug-in: puts a hood into the drawing.
    /// </summary>
    public abstract class HoodService
    {
        /// <summary>
        /// Inserts the hood; returns its product code, or null when nothing was inserted.
        /// </summary>
        public abstract string InsertHood(BelviLix.Plugins.Models.Hood.Hood hood);
    }
}
