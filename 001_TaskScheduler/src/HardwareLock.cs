/*
 * The object that code touching the IO station locks, so such work does not overlap in one process.
 */
namespace TaskScheduler
{
    internal static class HardwareLock
    {
        public static readonly object HardwareMutex = new object();
    }
}
