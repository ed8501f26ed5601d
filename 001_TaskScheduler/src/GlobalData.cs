/*
 * Process-wide IO station settings that Data copies at start. The station address comes from the
 * IO_STATION_IP environment variable; unset, it is this machine.
 */
namespace System.Global
{
    public static class GlobalData
    {
        public static readonly string IpAddress = Environment.GetEnvironmentVariable("IO_STATION_IP") ?? "127.0.0.1";
        public static readonly int Port = 502;
        public static readonly ushort NumberOfCoils = 8;
        public static readonly ushort CoilInputStartAddress = 0;
        public static readonly ushort CoilOutputStartAddress = 0;
        public static readonly byte[] FailureCode = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
    }
}
