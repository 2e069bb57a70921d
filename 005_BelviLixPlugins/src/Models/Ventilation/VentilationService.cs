namespace BelviLix.Plugins.Models.Ventilation
{
    /// <summary>
    /// Common ventialion related methods.
    /// </summary>
    public abstract class VentilationService
    {
        /// <summary>
        /// Calls product selection
        /// </summary>
        public abstract AirDevice GetAirDevice();

        /// <summary>
        /// Inserts air device
        /// </summary>
        /// <param name="airDevice">Air device that will be inserted</param>
        /// <returns>null if no insert, product code if success</returns>
        public virtual string InsertAirDevice( AirDevice airDevice, bool showInsertView, PlatformSettings settings = null )
        {
            // Base implementation inserts nothing and returns an empty string, not null, so
            // callers cannot tell it apart by a null check.
            return string.Empty;
        }

        /// <summary>
        /// Inserts air device package
        /// </summary>
        /// <param name="roofHood"><see cref="AirDevicePackage"/></param>
        /// <returns>null if no insert, product code if success</returns>
        public virtual string InsertAirDevicePackage( AirDevicePackage roofHood, CustomerData customerData )
        {
            // Base implementation ignores both arguments and returns an empty string.
            return string.Empty;
        }

        /// <returns>DuctData</returns>
        public virtual DuctData ReadDuctData( string applicationName )
        {
            // Base implementation returns a duct data object with all numbers zero and no sounds.
            return new DuctData();
        }

        /// <summary>
        /// Inserts silencer
        /// </summary>
        /// <param name="silencer">Silencer that will be inserted</param>
        /// <returns>null if not inserted, product code if success</returns>
        public virtual string InsertSilencer( Silencer silencer )
        {
            // Base implementation inserts nothing and returns an empty string.
            return string.Empty;
        }
    }
}
