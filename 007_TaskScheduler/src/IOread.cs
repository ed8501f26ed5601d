/*
 * Reads from the station one coil for each input channel, starting at coilInputStartAddress. On
 * any exception it prints the error, waits for a key and returns failureCode[6]; otherwise it
 * returns failureCode[0].
 */
using Modbus.Device;

namespace TaskScheduler;

class IOread
{
    public static int ReadAllDigitalInputs(ModbusIpMaster modbusMaster)
    {
        try
        {
            bool[] response = modbusMaster.ReadCoils(
                                Data.coilInputStartAddress,
                              (ushort)MachineState.digitalInputChannels.Length);
        }
        catch (Exception e)
        {
            Console.WriteLine("Error reading discrete outputs: " + e.Message);
            Console.ReadKey(true);
            return Data.failureCode[6];
        }
        return Data.failureCode[0];
    }
}
