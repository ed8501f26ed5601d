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
                int result = 1;
                for(int i= 0; i< 255; i++)
                {
                    // A failed pass makes the method return 0, and the later passes still run.
                    if (IO.WriteMachineStateToIO(modbusMaster, (ushort)i) == 0) result = 0;
                    System.Threading.Thread.Sleep(400);
                }                


                return result; // 1: success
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
