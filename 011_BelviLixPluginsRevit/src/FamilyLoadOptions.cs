namespace BelviLix.Plugins.Revit
{
    /// <summary>
    /// Loads an edited family back into the project over the existing one, with its parameter
    /// values.
    /// </summary>
    public class FamilyLoadOptions : Welvidor.RevitAPI.FamilyDocument.FamilyLoadOptions
    {
        public FamilyLoadOptions() : base(true)
        {
        }
    }
}
