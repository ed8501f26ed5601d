/*
 * Holds the shared channel images: 16 inputs and 32 outputs.
 */
namespace TaskScheduler;

internal struct MachineState
{
    public static bool[] digitalInputChannels = new bool[16];
    public static bool[] digitalOutputChannels = new bool[32];
}
