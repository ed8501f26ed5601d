/*
 * Sends the whole shared output image to the station in one multiple-coil write starting at
 * coilOutputStartAddress. On any exception it prints the error, waits for a key and returns
 * failureCode[1]; otherwise it returns failureCode[0].
 */
using Modbus.Device;

namespace TaskScheduler;

class IOwrite
{
    public static int WriteAllDigitalOutputs(ModbusIpMaster modbusMaster)
    {
        try
        {
            modbusMaster.WriteMultipleCoils(Data.coilOutputStartAddress,
                                          MachineState.digitalOutputChannels);
        }
        catch (Exception e)
        {
            Console.WriteLine("Error writing discrete outputs: " + e.Message);
            Console.WriteLine("You know the drill; press the <ANY> key to continue...");
            Console.ReadKey(true);
            return Data.failureCode[1];
        }
        return Data.failureCode[0];
    }
}
