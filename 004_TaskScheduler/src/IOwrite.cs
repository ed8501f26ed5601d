/*
 * Pushes the stored output states from MachineState to the controller, one coil per Modbus
 * request.
 */
using Modbus.Device;
using System;
using System.Threading.Tasks;

namespace TaskScheduler
{
    internal class IOwrite
    {
        /// <summary>
        /// Returns the index of the last coil written: if the fourth write throws, it returns 2, so
        /// outputs 0 to 2 were updated and the rest keep their old state; -1 means none succeeded.
        /// </summary>
        public static int WriteAllDigitalOutputs(ModbusIpMaster modbusMaster)
        {
            int loopResult = -1;
            try
            {
                for (ushort i = 0; i < Data.numberOfDigitalOutputs; ++i)
                {
                    modbusMaster.WriteSingleCoil((ushort)(i + Data.coilOutputStartAddress), MachineState.digitalOutputChannels[i]);
                    loopResult = i; // Log the index that succeeded
                }
            }
            catch (Exception ex)
            {
                // Log the exception
                Console.WriteLine($"Failed to write digital outputs: {ex.Message}");
            }
            return loopResult;
        }
    }
}
