/*
 * Audits the current recipe record, Program.eventsList[Program.recipeNmbr]: while the time now lies
 * between its earlyBound and laterBound, its channel in MachineState.digitalInputChannels must be
 * in the state its digitalValue asks for. A record that fails raises IaAlarm8.
 */
namespace TaskScheduler
{
    internal class TimeInState
    {
        public static bool InState(out string reason)
        {
            Program.Task record = Program.eventsList[Program.recipeNmbr];
            reason = null!;

            if (!TimeOnly.FromDateTime(DateTime.Now).IsBetween(record.earlyBound, record.laterBound))
            {
                return true;
            }

            bool wanted = record.digitalValue == 1;
            if (MachineState.digitalInputChannels[record.channelNmbr] == wanted)
            {
                return true;
            }

            reason = "channel " + record.channelNmbr + " is not " + (wanted ? "ON" : "OFF")
                + " between " + record.earlyBound + " and " + record.laterBound + " " + record.notes;
            IOwrite.IaAlarm8 = true;
            return false;
        }
    }
}
