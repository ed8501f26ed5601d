/*
 * Runs 005_ProtosXevents for recipe 1, quits with q, and checks the printed list and each 16-coil
 * write the station logs.
 */
using Xunit;

public class WeeklyRecipeTests
{
    [Fact]
    public void ListsTheRecipeAppliesPassedStepsAndStopsOnQ()
    {
        int today = ((int)DateTime.Today.DayOfWeek + 6) % 7;
        // State(1) gives "write coils 0-15: False, True, False, ...", since each of the 16 indexes
        // is True only if it is listed.
        string State(params int[] on) => "write coils 0-15: " + string.Join(", ", Enumerable.Range(0, 16).Select(on.Contains));
        string folder = Part.Database("005_ProtosXevents",
            $"insert into ControlEventWeekly values (1, 1, {today}, '00:00:00', 1, 'fan on', 1);" +
            $"insert into ControlEventWeekly values (1, 2, {today}, '00:00:01', 1, 'not now', 0);" +
            "insert into ControlEventWeekly values (1, 3, 6, '00:00:00', 1, 'sunday', 1);" +
            "insert into ControlEventWeekly values (1, 4, 6, '23:59:59.999', 1, 'late', 1);" +
            "insert into ControlEventWeekly values (2, 3, 0, '00:00:00', 1, 'other recipe', 1);");
        // Coil 0 starts on, so the opening "False, False" shows the first write clearing it.
        var station = Part.Station("127.0.0.11", 502, "", "1");

        string output = Part.Run("005_ProtosXevents", "1", folder, "127.0.0.11", "q");
        station.Stop();
        string writes = Part.StationLog.ToString();

        Assert.Contains("channel 1\tON\tactive\tfan on", output);
        Assert.DoesNotContain("other recipe", output);
        Assert.Contains("channel 2\tON\tinactive\tnot now", output);
        // All four recipe 1 rows count, the inactive one included.
        Assert.Contains("This recipe contains 4 steps.", output);
        Assert.Contains("Recipe has been completed", output);
        Assert.StartsWith("write coils 0-15: False, False", writes);
        Assert.Contains(State(1), writes);
        Assert.DoesNotContain(State(1, 2), writes);
        // Channel 3's row is for day 6, Sunday, so its coil joins only on a Sunday run.
        Assert.Equal(today == 6, writes.Contains(State(1, 3)));
        Assert.EndsWith("write coils 0-15: " + string.Join(", ", new bool[16]) + "\n", writes);
    }
}
