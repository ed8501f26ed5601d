/*
 * Writes every flag in MachineState's output array to the module's coils, starting at Data's
 * output start address, in one Modbus call. Returns 0 on success, or 1 after printing the error
 * and waiting for a key.
 */
using Modbus.Device;
namespace ProtosXevents;
internal class IOwrite
{
    public static int WriteAllOutputs(ModbusIpMaster modbusMaster)
    {
        try
        {
            modbusMaster.WriteMultipleCoils(Data.coilOutputStartAddress, MachineState.digitalOutputChannels);
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error writing discrete outputs: " + ex.Message);
            Console.WriteLine("You know the drill; press the <ANY> key to continue...");
            Console.ReadKey(true);           // any key will cease function
            return (1);
        }
        return (0);
    }
}
