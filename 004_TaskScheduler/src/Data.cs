/*
 * Supplies the connection settings, coil addresses and channel counts that the I/O classes and
 * MachineState read as static values.
 */
namespace TaskScheduler
{
    public class Data
    {
        public static readonly string ipAddress = Environment.GetEnvironmentVariable("IO_STATION_IP") ?? "192.168.1.22";
        public static readonly int port = 6969;
        public static readonly ushort numberOfCoils = 20;
        public static readonly ushort coilInputStartAddress = 0;
        /// <summary>
        /// Outputs start one address after the inputs' start, so output channel i is written to
        /// coil i + 1; with 10 outputs that covers addresses 1 to 10.
        /// </summary>
        public static readonly ushort coilOutputStartAddress = 1;
        public static readonly byte[] failureCode = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
        public static string processRunTitle = "";
        public static string tempFileName = "";
        /// <summary>
        /// These counts bound the read, write and hard-stop loops and size the MachineState arrays.
        /// </summary>
        public static int numberOfDigitalInputs = 10;
        public static int numberOfDigitalOutputs = 10;
    }
}
