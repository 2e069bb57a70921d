namespace BelviLix.Plugins.Models.Piping
{
    /// <summary>
    /// A size variant of a device with heating and cooling water connections.
    /// </summary>
    public interface IHeatingCoolingDeviceVariant
    {
        HeatingCoolingDimData CoolingDeviceDimData { get; set; }
        HeatingCoolingDimData HeatingDeviceDimData { get; set; }
    }
}
