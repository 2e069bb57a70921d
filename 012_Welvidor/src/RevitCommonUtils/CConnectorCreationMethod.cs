namespace Welvidor.RevitCommonUtils
{
    public enum CConnectorCreationMethod
    {
        STATIC_CONNECTOR,
        MOVING_CONNECTOR
    };
}
