/*
 * Shared settings for the I/O module connection. The address comes from the IO_STATION_IP
 * environment variable with a fixed fallback, and the channel counts are filled in by Main at
 * startup.
 */
namespace ProtosXevents;
public class Data
{
    public static readonly string ipAddress = Environment.GetEnvironmentVariable("IO_STATION_IP") ?? "10.10.1.1";
    public static readonly int port = 502;
    public static readonly ushort numberOfCoils = 16;
    public static string processRunTitle;
    public static string tempFileName;
    public static readonly ushort coilInputStartAddress = 0;
    public static readonly ushort coilOutputStartAddress = 0;
    public static readonly byte[] failureCode = { 000, 001, 002, 003, 004, 005 };
    /// <summary>
    /// Main sets these two from the MachineState array lengths, which are 16 each.
    /// </summary>
    public static int numberOfDigitalInputs;
    public static int numberOfDigitalOutputs;
}
