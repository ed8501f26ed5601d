/*
 * Holds shared connection and channel settings as static fields: port 502 is the standard Modbus
 * TCP port, inputs are read from address 0 and outputs are written from coil 2000.
 */
using System.Threading.Tasks;

namespace TaskScheduler
{
    public class Data
    {
        public static readonly string ipAddress;
        public static readonly int port = 502;
        public static readonly ushort numberOfCoils = 8;
        public static readonly ushort coilInputStartAddress = 0;
        public static readonly ushort coilOutputStartAddress = 2000;
        public static readonly byte[] failureCode = { 4, 1 };
        public static string processRunTitle;
        public static string tempFileName;

        //external number of channels
        public static int numberOfDigitalInputs = 8;
        /// <summary>
        /// IOwrite, HardStop and Main each set this to 8 again.
        /// </summary>
        public static int numberOfDigitalOutputs = 8;

    }
}
