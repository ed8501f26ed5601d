/*
 * Sends the current output table to the device through WriteMachineStateToIO and passes back its
 * 1/0 result, turning any escaping exception into 0.
 */
using Modbus.Device;
using System;

namespace ProtosXevents
{
    internal class MakeHardStop
    {
        public static int HardStop(ModbusIpMaster modbusMaster, ushort coilOutputStartAddress)
        {
            try
            {
                return IO.WriteMachineStateToIO(modbusMaster, coilOutputStartAddress);
            }
            catch (Exception ex)
            {
                return 0; // Failure
            }
        }
    }
}
