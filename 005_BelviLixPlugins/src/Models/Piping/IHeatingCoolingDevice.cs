namespace BelviLix.Plugins.Models.Piping
{
    /// <summary>
    /// A device with heating and cooling water connections.
    /// </summary>
    public interface IHeatingCoolingDevice
    {
        HeatingCoolingDimData CoolingDeviceDimData { get; set; }
        HeatingCoolingDimData HeatingDeviceDimData { get; set; }
    }
}
