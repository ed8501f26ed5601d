/*
 * Holds process-wide settings as statics. Connection and coil-address values are copied from
 * GlobalData when Data is initialized, and the run title and file name are used by Program to
 * build the soft-stop log path.
 */
using System.Global;
using System.Text.Json;
using System.Threading.Tasks;

namespace TaskScheduler
{
    public class Data
    {
        /// <summary>
        /// Each readonly field takes GlobalData's value once at type initialization. For
        /// failureCode, only the array reference is copied, so the array's contents stay shared.
        /// </summary>
        public static readonly string ipAddress = GlobalData.IpAddress;
        public static readonly int port = GlobalData.Port;
        public static readonly ushort numberOfCoils = GlobalData.NumberOfCoils;
        public static readonly ushort coilInputStartAddress = GlobalData.CoilInputStartAddress;
        public static readonly ushort coilOutputStartAddress = GlobalData.CoilOutputStartAddress;
        public static readonly byte[] failureCode = GlobalData.FailureCode;

        public static readonly byte ioStation = 1;          // the Modbus unit id of the station
        public static int modbusDelay = 100;                // ms to pause after opening the socket
        public static bool modbusDelayExhausted;            // true when connect or input read failed
        // the input pattern a machine in the OK state shows
        public static readonly bool[] digitalInputData = { true, false, true, false, false, false, false, false };
        
        // next 2 vars are used for soft stop
        public static string? processRunTitle;
        /// <summary>
        /// This default name is the last part of the log file name unless it is reassigned before a
        /// failure is logged.
        /// </summary>
        public static string tempFileName = "tempFileName";

        // in FH600 there are 4 digital inputs per FH600, we don't need
        // a special relationship between number of channels and the hardware.
        // This allows use to operatore on multiple hardware units, each with
        // a Modbus address.
        public static int numberOfDigitalInputs = 4;

        // in FH600 there are 4 digital outputs per FH600, we don't need
        // a special relationship between number of channels and the hardware.
        // This allows use to operatore on multiple hardware units, each with
        // a Modbus address.
        public static int numberOfDigitalOutputs = 4;
    }
}
