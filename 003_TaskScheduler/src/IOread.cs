/*
 * Reads the module's input bits over Modbus, copies them into the shared
 * MachineState.digitalInputChannels array and packs the first eight into one integer, with bit i
 * holding channel i. Any failure reaches the caller as a SocketException, and its code tells a
 * slave error apart from any other error.
 */
using Modbus.Device;
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using static TaskScheduler.Program;

namespace TaskScheduler
{
    internal class IOread
    {
        public static int ReadAllDigitalInputs(ModbusIpMaster modbusMaster)
        {
            try
            {
                Data.numberOfDigitalInputs = 8;

                bool[] inputBufferBits = new bool[Data.numberOfDigitalInputs];
                // Reads Data.numberOfCoils discrete inputs starting at Data.coilInputStartAddress;
                // MachineState.digitalInputChannels must already hold at least eight entries, as
                // Main arranges before its loop.
                bool[] inputs = modbusMaster.ReadInputs(Data.coilInputStartAddress, Data.numberOfCoils);

                for (int i = 0; i < inputs.Length; i++)
                {
                    inputBufferBits[i] = inputs[i];
                }
                int[] intcombinedValue = new int[8];


                for (int i = 0; i < 8; i++)
                {
                    //see if there is a change to the input buffer stored bits and the values just read
                    if (inputBufferBits[i] != MachineState.digitalInputChannels[i])
                    {
                        MachineState.digitalInputChannels[i] = inputBufferBits[i];
                    }
                    if (MachineState.digitalInputChannels[i] == true) { intcombinedValue[i] = 1; }
                    else { intcombinedValue[i] = 0; }

                }

                // For example, channels 0 and 2 on and the rest off give 1 + (1 << 2) = 5.
                return (intcombinedValue[0] + (intcombinedValue[1] << 1) + (intcombinedValue[2] << 2) +
                    (intcombinedValue[3] << 3) + (intcombinedValue[4] << 4) + (intcombinedValue[5] << 5) + (intcombinedValue[6] << 6) + (intcombinedValue[7] << 7));
            }

            catch (Modbus.SlaveException e)
            {
                throw new SocketException(1616);
            }
            catch (Exception e)
            {
                throw new SocketException(1619);
            }
        }
    }
}
