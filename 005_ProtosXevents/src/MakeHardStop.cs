using Modbus.Device;
namespace ProtosXevents;
internal class MakeHardStop
{
    /// <summary>
    /// Clears every output flag, then pushes the whole array so the module and the in-memory state
    /// agree; returns the write's result, 0 when done and 1 when it failed.
    /// </summary>
    public static int HardStop(ModbusIpMaster modbusMaster, ushort coilOutputStartAddress)
    {
        Console.WriteLine("Turning off all DIGITAL outputs.");
        // The bound must track the array length, or indexing throws or leaves channels on.
        for (byte index = 0; index < Data.numberOfCoils; index++)
        {
            MachineState.digitalOutputChannels[index] = false;
        }
        return IOwrite.WriteAllOutputs(modbusMaster);           /* Note that the IO.WriteMachineStateToIO function could also be used */
    }
}
