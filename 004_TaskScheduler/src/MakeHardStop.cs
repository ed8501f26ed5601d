/*
 * Switches every digital output off by writing false to each output coil, one request per coil,
 * without changing the stored MachineState output values.
 */
using Modbus.Device;
using System;
using System.Threading.Tasks;

namespace TaskScheduler
{
    internal class MakeHardStop
    {
        /// <summary>
        /// Takes the start address from the caller rather than Data; returns the last index
        /// switched off, or -1 if the first write failed, so a partial stop can be detected.
        /// </summary>
        public static int HardStop(ModbusIpMaster modbusMaster, ushort coilOutputStartAddress)
        {
            int loopResult = -1;
            try
            {
                for (ushort i = 0; i < Data.numberOfDigitalOutputs; ++i)
                {
                    modbusMaster.WriteSingleCoil((ushort)(i + coilOutputStartAddress), false);
                    loopResult = i;
                }
            }
            catch (Exception ex)
            {
                // Log the exception
                Console.WriteLine($"Cannot write coil state in Modbus: {ex.Message}");
            }
            return loopResult;
        }
    }
}
