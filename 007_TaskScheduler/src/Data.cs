/*
 * Holds the shared settings used by the I/O classes and Program: the station address
 * (IO_STATION_IP overrides the default), Modbus TCP port 502, coil start addresses, and the return
 * codes.
 */
using System.Net.Sockets;

namespace TaskScheduler;

public class Data
{
    public static readonly string ipAddress = Environment.GetEnvironmentVariable("IO_STATION_IP") ?? "10.10.1.1";
    public static readonly int port = 502;
    public static readonly ushort numberOfCoils = 32;
    public static readonly ushort coilInputStartAddress = 0x00000000;
    public static readonly ushort coilOutputStartAddress = coilInputStartAddress;
    public static readonly byte[] failureCode = { 0, 1, 2, 3, 4, 5, 6, 7 };

    public static string processRunTitle;
    public static string tempFileName;
    public static int numberOfDigitalInputs;
    public static int numberOfDigitalOutputs;
}
