/*
 * Process-wide static input and output tables, 256 channels each, initially false.
 */
namespace ProtosXevents
{
    internal struct MachineState
    {
        public static bool[] digitalInputChannels = new bool[256];
        public static bool[] digitalOutputChannels = new bool[256];
    }
}
