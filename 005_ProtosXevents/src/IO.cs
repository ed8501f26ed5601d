/*
 * Moves machine state over Modbus TCP. One method writes the whole output array to coils from the
 * given start address, and the other issues a coil read sized to the input array.
 */
using Modbus.Device;
namespace ProtosXevents;
internal class IO
{
    public static int WriteMachineStateToIO(ModbusIpMaster master, ushort coilOutputStartAddress)
    {
        // On any exception, the message is printed and the program waits for a keypress before
        // returning 1; success returns 0.
        try
        {
            master.WriteMultipleCoils(coilOutputStartAddress, MachineState.digitalOutputChannels);
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error writing discrete outputs: " + ex.Message);
            Console.ReadKey(true);
            return (1);
        }
        return (0);
    }
    public static int ReadMachineStateToIO(ModbusIpMaster master, ushort coilInputStartAddress)
    {
        try
        {
            master.ReadCoils(coilInputStartAddress, (ushort)MachineState.digitalInputChannels.Length);
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error writing discrete outputs: " + ex.Message);
            Console.ReadKey(true);
            return (1);
        }
        return (0);
    }
}
