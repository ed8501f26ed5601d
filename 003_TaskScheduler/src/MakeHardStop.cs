/*
 * Writes eight false coils from the given address to switch the outputs off, then reads the inputs
 * back and returns them packed as IOread does. The caller therefore sees the module's input state
 * after the stop. A failed read-back passes on IOread's SocketException as it is.
 */
using Modbus.Device;
using System;
using System.Net.Sockets;
using static TaskScheduler.Program;

namespace TaskScheduler
{
    internal class MakeHardStop
    {
        public static int HardStop(ModbusIpMaster modbusMaster, ushort coilOutputStartAddress)
        {
            int returnValue = 0;
            bool[] stopValues = new bool[] { false, false, false, false, false, false, false, false };

            Data.numberOfDigitalOutputs = 8;

            try
            {

                modbusMaster.WriteMultipleCoils(coilOutputStartAddress, stopValues);

                returnValue = IOread.ReadAllDigitalInputs(modbusMaster);

            }
            catch (Modbus.SlaveException e)
            {
                throw new SocketException(1616);
            }
            catch (Exception e) when (e is not SocketException)
            {
                throw new SocketException(1620);
            }
            return returnValue;
        }
    }
}
