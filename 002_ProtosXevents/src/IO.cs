/*
 * Moves single digital points between the shared MachineState tables and a Modbus TCP device. Both
 * methods walk a channel index range, turn each index into an address ten apart from a
 * caller-given start, and send one request per point. Each returns 1 for success or logs and
 * returns 0 rather than throwing.
 */
using System;
using System.Linq;
using Modbus.Device;
using Modbus.Message;

namespace ProtosXevents
{
    internal class IO
    {
        public static int WriteMachineStateToIO(ModbusIpMaster master, ushort coilOutputStartAddress)
        {
            try
            {
                // Starting index: the first channel
                int iStart = 0;

                // Process bytes from iStart to 15
                for (int i = iStart; i <= 15; i++)
                {
                    try
                    {
                        // Compute the current coil address
                        ushort currentCoilAddress = (ushort)(coilOutputStartAddress + (i * 10));

                        // Determine the value to write
                        bool valueToWrite = MachineState.digitalOutputChannels[currentCoilAddress / 10];

                        // Write the single coil value
                        master.WriteSingleCoil(currentCoilAddress, valueToWrite);
                    }
                    catch (Exception ex)
                    {
                        // Log error and return
                        Console.WriteLine("---Probe--- \n" + ex.Message);
                        // Stops at the first failed point; points written before it stay written.
                        return 0;
                    }
                }

                return 1; // Success
            }
            catch (Exception ex)
            {
                // Log error and return
                Console.WriteLine("---Exception Error--- \n" + ex.Message);
                return 0;
            }
        }


        public static int ReadMachineStateToIO(ModbusIpMaster master, ushort coilInputStartAddress)
        {
            try
            {
                // Starting index: the first channel
                int iStart = 0;

                // Read DI values
                for (int i = iStart; i <= 15; i++)
                {
                    try
                    {
                        // Compute the input address
                        ushort address = (ushort)(coilInputStartAddress + (i * 10));

                        // Read the inputs
                        bool[] dataValue = master.ReadInputs(address, 1);

                        // Update the input channels with the read data
                        MachineState.digitalInputChannels[address / 10] = dataValue[0];
                    }
                    catch (Exception ex)
                    {
                        // Log individual read errors
                        Console.WriteLine($"---Flag--- Error reading at channel {i}: {ex.Message}");
                        return 0; // Failure on this specific read
                    }
                }

                return 1; // Success
            }
            catch (Exception ex)
            {
                // Log general exceptions
                Console.WriteLine($"---Exception Error--- During ReadMachineStateToIO: {ex.Message}");
                return 0; // General failure
            }
        }




    }
}
