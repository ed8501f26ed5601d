using Xunit;

public class WeeklyRunTests
{
    [Fact]
    public void RunsTableFillAppliesDueStepsStopsOnEscapeAndLogs()
    {
        int today = ((int)DateTime.Today.DayOfWeek + 6) % 7;
        // Unlike the 005 test, this string has no "write coils" prefix, so the match holds
        // whatever address range the write named.
        string State(params int[] on) => string.Join(", ", Enumerable.Range(0, 32).Select(on.Contains));
        string folder = Part.Database("007_TaskScheduler",
            $"insert into ControlEvent values (3, 30, {today}, '00:00:00', '00:00:05', 1, 'pump on', 1);" +
            $"insert into ControlEvent values (3, 29, {today}, '00:00:01', '00:00:05', 1, 'not now', 0);" +
            "insert into ControlEvent values (3, 31, 6, '00:00:00', '00:00:05', 1, 'sunday', 1);" +
            "insert into ControlEvent values (3, 28, 6, '23:59:59.999', '23:59:59.999', 1, 'late', 1);");
        var station = Part.Station("127.0.0.12", 502, "", "");

        string output = Part.Run("007_TaskScheduler", "3", folder, "127.0.0.12", "\x1b");
        station.Stop();

        Assert.Contains("TableFill stand-in", output);
        Assert.Contains("This recipe contains 4 steps.", output);
        Assert.Contains("Recipe has been completed", output);
        Assert.Contains(State(30), Part.StationLog.ToString());
        // Channel 29's row has status 0, so its coil never joins channel 30's.
        Assert.DoesNotContain(State(29, 30), Part.StationLog.ToString());
        // Channel 31 is due only when today is Sunday (6).
        Assert.Equal(today == 6, Part.StationLog.ToString().Contains(State(30, 31)));
        Assert.Contains("stopped by key", File.ReadAllText(Path.Combine(folder, "important.json")));
        Assert.Contains("Recipe 3 completed", File.ReadAllText(Directory.GetFiles(folder, "all-*.logs").Single()));
    }
}
