/*
 * Default settings read by Program: a loopback host on port 502, the usual Modbus TCP port, and
 * zero start addresses. The mutable run fields start empty or zero.
 */
namespace ProtosXevents
{
    public class Data
    {
        public static readonly string ipAddress = "127.0.0.1";
        public static readonly int port = 502;
        public static readonly ushort numberOfCoils = 255;
        public static readonly ushort coilInputStartAddress = 0; // Start address for Modbus inputs
        public static readonly ushort coilOutputStartAddress = 0; // Start address for Modbus outputs
        public static readonly byte[] failureCode = [0xFF, 0xFF, 0xFF, 0xFF];
        public static string processRunTitle = string.Empty;
        public static string tempFileName = string.Empty;
        public static int numberOfDigitalInputs = 0;
        public static int numberOfDigitalOutputs = 0;
    }
}
