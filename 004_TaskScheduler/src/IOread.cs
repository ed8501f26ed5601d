/*
 * Reads the discrete inputs in one Modbus request and copies each value into the shared
 * MachineState input array.
 */
using Modbus.Device;
using System;
using System.Threading.Tasks;

namespace TaskScheduler
{
    internal class IOread
    {
        /// <summary>
        /// Returns the index of the last input copied, so a full read of 10 inputs returns 9, and
        /// -1 means the request failed or returned nothing; exceptions are logged to the console,
        /// not thrown.
        /// </summary>
        public static int ReadAllDigitalInputs(ModbusIpMaster modbusMaster)
        {
            int loopResult = -1;
            bool[] readCoilStatuses;
            try
            {
                // Read Discrete Inputs
                readCoilStatuses = modbusMaster.ReadInputs(Data.coilInputStartAddress, (ushort)Data.numberOfDigitalInputs);

                // Populate the digital input field
                for (int i = 0; i < readCoilStatuses.Length; ++i)
                {
                    // Indexes the shared array by the response length, which stays in range while
                    // the requested count matches the array size.
                    MachineState.digitalInputChannels[i] = readCoilStatuses[i];
                    loopResult = i;
                }
            }
            catch (Exception ex)
            {
                // Log the exception
                Console.WriteLine($"Failed to read multiple discrete inputs. Exception: {ex.Message}");
            }
            return loopResult;
        }
    }
}
