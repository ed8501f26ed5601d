/*
 * Moves digital channel states between the shared MachineState arrays and the Modbus I/O station
 * at Data.ioStation. The write path walks the whole output array and sends one single-coil write
 * per element to consecutive coil addresses from the given start. The read path fetches four input
 * coils one at a time, at start through start+3, and stores each in the matching slot of the input
 * array. Both return a count of channels handled. MachineState's arrays must be allocated before
 * either call, and the input array needs at least four slots.
 */
using Modbus.Device;
using System.Global;

namespace TaskScheduler
{
    /*
     * This class handles all reads and all writes to / from the input output hardware.
     * 
     */
    internal class IO
    {
        /*
         * A call to this method takes the present digital output channel bool array
         * and writes the channel states to the input output hardware.
         * 
         * It implements the FC5_WriteSingleCoil command, iterating it once for each bool element 
         * found in the digital output bool array.
         * 
         * The return value is the number of coils in the channel.
         * 
         */
        public static int WriteMachineStateToIO
        (
            ModbusIpMaster master,      // the present Modbus comm link
            ushort coilOutputStartAddress // the start address
        )
        {
            // The loop count comes from the output array's length, so an empty array writes
            // nothing and returns 0, and an unallocated (null) array throws here.
            int numberOfOutputChannels = MachineState.digitalOutputChannels.Length;

            for (ushort i = 0; i < numberOfOutputChannels; i++)
            {
                // Element i goes to coil start+i, so start 16 with four elements writes coils 16,
                // 17, 18 and 19. The int sum is cast to ushort, so an address above 65535 is
                // truncated instead of rejected.
                master.WriteSingleCoil
                (
                    Data.ioStation,   // the address of the station
                    (ushort)(coilOutputStartAddress + i),   // the channel address
                    MachineState.digitalOutputChannels[i]   // the state desired on the channel
                );
            }

            return numberOfOutputChannels; // the number of coil writes
        }

        /*
         * This method makes the FC1_ReadCoil command for each digital input channel
         * and writes the set of input bools to the input array element.
         * 
         * The array elements map to the channel number found in the input output hardware.
         * 
         * It returns the number of channels read. This is how the caller knows
         * we're done reading.
         */
        public static int ReadMachineStateFromIO
        (
            ModbusIpMaster master,      // the present Modbus comm link
            ushort coilInputStartAddress // the start address
        )
        {
            // Each read asks for a single coil and keeps element [0] of the returned array, so
            // four separate requests go to the station instead of one block read.
            MachineState.digitalInputChannels[0] = master.ReadCoils
                (
                    Data.ioStation,   // the address of the station
                    coilInputStartAddress, // the channel address
                    1   // the count of channels to be read
                )[0];

            MachineState.digitalInputChannels[1] = master.ReadCoils
                (
                    Data.ioStation,   // the address of the station
                    (ushort)(coilInputStartAddress + 1), // the channel address
                    1   // the count of channels to be read
                )[0];

            MachineState.digitalInputChannels[2] = master.ReadCoils
                (
                    Data.ioStation,   // the address of the station
                    (ushort)(coilInputStartAddress + 2), // the channel address
                    1   // the count of channels to be read
                )[0];

            MachineState.digitalInputChannels[3] = master.ReadCoils
                (
                    Data.ioStation,   // the address of the station
                    (ushort)(coilInputStartAddress + 3), // the channel address
                    1   // the count of channels to be read
                )[0];

            // The count is the literal 4, not the input array's length.
            return 4; // the number of channels read
        }
    }
}
