/*
 * Shared channel state, sized once from Data's counts at type initialization; later count changes
 * don't resize it.
 */
using System.Numerics;
using System.Threading.Tasks;

namespace TaskScheduler
{
    struct MachineState
    {
        public static bool[] digitalInputChannels = new bool[Data.numberOfDigitalInputs];
        public static bool[] digitalOutputChannels = new bool[Data.numberOfDigitalOutputs];
    }
}
