/*
 * Names a SetupAPI error; unchecked stores the 0xE0000327 bit pattern as a negative int.
 */
namespace MultiMonitorControler.DriverInstall
{
    public enum SetupApiError : int
    {
        NoAuthenticodeCatalog = unchecked((int)0xE0000327)
    }
}
