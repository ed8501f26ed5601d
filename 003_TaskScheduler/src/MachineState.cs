/*
 * Keeps the last read input bits and the last written output bits in static arrays that stay null
 * until Main allocates them.
 */
using System.Net.Sockets;

namespace TaskScheduler
{
    // This class contains internal useful information of the machine's inputs and outputs
    internal struct MachineState
    {                                                    //First declare arrays

        public static bool[] digitalInputChannels;
        public static bool[] digitalOutputChannels;

    }
}
