/*
 * Replays the output table onto the device once for each start address from 0 to 254, pausing 400
 * ms between passes, about 102 seconds in all.
 */
using System;
using Modbus.Device;

namespace ProtosXevents
{
    internal class IOwrite
    {
        public static int WriteAllOutputs(ModbusIpMaster modbusMaster)
        {
            try
            {
                for(int i= 0; i< 255; i++)
                {
                    // The 1/0 result is discarded, so failed passes do not change this method's
                    // return value.
                    IO.WriteMachineStateToIO(modbusMaster, (ushort)i);
                    System.Threading.Thread.Sleep(400);
                }                


                return 1; // Success
            }
            catch (Exception ex)
            {
                // Log any exceptions that occur
                Console.WriteLine($"[ERROR] An error occurred: {ex.Message}");
                return 0; // Failure
            }
        }
    }
}
