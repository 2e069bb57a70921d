using System.Collections.Generic;
using BelviLix.Plugins.Common;
using BelviLix.Plugins.Models.Ventilation;

namespace BelviLix.Plugins.Models.Spaces
{
    /// <summary>
    /// Space service
    /// </summary>
    public abstract class SpaceService
    {
        /// <summary>
        /// Connection ids used to tell heating and cooling supply and return connections apart on a
        /// product. Keep these in step with the connection ids in the product data.
        /// </summary>
        protected const int HeatingSupplyConnId = 331;
        /// <summary>
        /// Return counterpart of the heating supply id.
        /// </summary>
        protected const int HeatingReturnConnId = 361;
        /// <summary>
        /// Cooling supply connection id, distinct from heating so climate beam systems are not
        /// mixed up.
        /// </summary>
        protected const int CoolingSupplyConnId = 341;
        /// <summary>
        /// Return counterpart of the cooling supply id.
        /// </summary>
        protected const int CoolingReturnConnId = 371;

        /// <summary>
        /// Prompts the user to select one or multiple spaces from Revit document.
        /// </summary>
        /// <param name="singleOnly">If true, only one space can be selecte, otherwise multiple can be selected.</param>
        /// <param name="selType">Type MEPSpaceSelection or RoomSelection</param>
        /// <returns>null or SpaceProject</returns>
        public abstract SpaceProject SpaceSelection(string prompt, bool singleOnly = false,
            RoomSelectionType selType = RoomSelectionType.MEPSpaceSelection, double roomHeight = 0);

        /// <summary>
        /// This method places the wanted device inside Revit document.
        /// Device is placed based on the <see cref="ProductInstance" />.
        /// All additional properties, for example systems, can be acquired from this method.
        /// </summary>
        public abstract string PlaceAirDevice(Space space, AirDevice airDevice, ProductInstance productInstance,
            VentilationService ventilationService);

        /// <summary>
        /// Updates the device.
        /// </summary>
        /// <param name="origInst">Original instance data that is saved in XML file.</param>
        /// <param name="newInst">New instance data that will be placed based on the XML file and new data.</param>
        public abstract string UpdateDevice(AirDeviceInstance origInst, AirDeviceInstance newInst, AirDevice newDevice,
            VentilationService ventilationService, Space space);

        /// <summary>
        /// Replaces the device.
        /// </summary>
        /// <param name="space"><see cref="Space"/>.</param>
        /// <param name="origInstance">Original <see cref="AirDevice"/> instance data.</param>
        /// <param name="newInstance">New <see cref="AirDevice"/> instance data.</param>
        /// <param name="newDevice">New <see cref="AirDevice"/>.</param>
        /// <param name="ventilationService"><see cref="VentilationService"/>.</param>
        /// <returns>Product code. null if not replaced.</returns>
        public abstract string ReplaceDevice(Space space, ProductInstance origInstance, ProductInstance newInstance,
            AirDevice newDevice, VentilationService ventilationService);

        /// <summary>
        /// Deletes the device from Revit document.
        /// </summary>
        /// <param name="productInstance">Air device instance to be deleted.</param>
        public abstract bool DeleteDevice(Space space, ProductInstance productInstance);
        /// <summary>
        /// Show insert products view on given space
        /// </summary>
        /// <param name="customerSpaceProject"> space project to be saved after inserting products to view </param>
        /// <param name="viewConfig">Reserved for later usage. Currently null.</param>
        /// <param name="selectedSystems">Selected systems</param>
        public abstract bool ShowInsertProductsView(SpaceProject customerSpaceProject, object viewConfig = null,
            List<BelviLixProjectSystem> selectedSystems = null, PlatformSettings settings = null);
    }
}
