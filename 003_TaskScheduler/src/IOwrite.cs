/*
 * Turns the low eight bits of Program.eventRecord.digitalValue into the shared output array and
 * writes those eight coils to the module in one Modbus request. It then returns the bits it wrote
 * as an integer, and errors reach the caller as SocketException codes, as on the read path.
 */
using Modbus.Device;
using System;
using System.Net.Sockets;
using static TaskScheduler.Program;

namespace TaskScheduler
{
    internal class IOwrite
    {
        public static int WriteAllDigitalOutputs(ModbusIpMaster modbusMaster)
        {

            int returnValue = 0;
            try
            {


                Data.numberOfDigitalOutputs = 8;

                //set the values of the outputs in the buffer
                for (int i = 0; i < 8; i++)
                {
                    // Bit i of digitalValue sets channel i, so a value of 5 switches channels 0
                    // and 2 on.
                    MachineState.digitalOutputChannels[i] = ((eventRecord.digitalValue >> i) & 1) == 1;
                }
                modbusMaster.WriteMultipleCoils(Data.coilOutputStartAddress, MachineState.digitalOutputChannels); //Write All Outputs at once

                //combine the values just written into the return value
                for (int i = 0; i < 8; i++)
                {
                    if (MachineState.digitalOutputChannels[i] == true)
                    {
                        // Rebuilds the value from the array, so a digitalValue of 5 gives 1 + 4 =
                        // 5 back.
                        returnValue += (int)Math.Pow(2, i);
                    }
                }
            }

            catch (Modbus.SlaveException e)
            {
                throw new SocketException(1616);
            }
            catch (Exception e)
            {
                throw new SocketException(1617);
            }

            return returnValue;
        }
    }
}
