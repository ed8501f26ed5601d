using Modbus.Device;

namespace TaskScheduler;

class MakeHardStop
{
    /// <summary>
    /// The address parameter is not used; the write always goes to Data.coilOutputStartAddress.
    /// </summary>
    public static int HardStop(ModbusIpMaster modbusMaster, ushort coilOutputStartAddress)
    {
        Console.WriteLine("Turning off all DIGITAL outputs.");
        for (byte i = 0; i < MachineState.digitalOutputChannels.Length; i++)
        {
            MachineState.digitalOutputChannels[i] = false;
        }
        // The write result is returned: 0 when done, 1 when the write failed.
        return IOwrite.WriteAllDigitalOutputs(modbusMaster);
    }
}
