/*
 * Shared in-memory image of the sixteen input and sixteen output channels.
 */
namespace ProtosXevents;
internal struct MachineState
{
    public static bool[] digitalInputChannels = new bool[16];
    public static bool[] digitalOutputChannels = new bool[16];
}
