using BelviLix.Plugins.Models.Ventilation;

namespace BelviLix.Plugins.QPD
{
    public partial class QPDManager
    {
        /// <summary>
        /// Gives the product the stream of the temporary database with its saved family, variant and
        /// model records, from which the family is created.
        /// </summary>
        /// <param name="airDevice">Product whose records are in the temporary database.</param>
        private void CreateFamilyStreamFromDatabase(AirDevice airDevice)
        {
            airDevice.QpdMemoryStream = GetDatabaseStream(this.TempQpdFileName);
        }
    }
}
