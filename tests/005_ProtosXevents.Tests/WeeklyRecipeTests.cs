using Xunit;

public class WeeklyRecipeTests
{
    [Fact]
    public void ListsTheRecipeAppliesPassedStepsAndStopsOnQ()
    {
        string folder = Part.Database("005_ProtosXevents",
            "insert into ControlEventWeekly values (1, 1, 0, '00:00:00', 1, 'fan on', 1);" +
            "insert into ControlEventWeekly values (1, 2, 0, '23:59:59.999', 1, 'late', 0);" +
            "insert into ControlEventWeekly values (2, 3, 0, '00:00:00', 1, 'other recipe', 1);");
        var station = Part.Station("127.0.0.11", 502, "", "1");

        string output = Part.Run("005_ProtosXevents", "1", folder, "127.0.0.11", "q");
        station.Stop();
        string writes = Part.StationLog.ToString();

        Assert.Contains("channel 1\tON\tactive\tfan on", output);
        Assert.DoesNotContain("other recipe", output);
        Assert.Contains("This recipe contains 2 steps.", output);
        Assert.Contains("Recipe has been completed", output);
        Assert.StartsWith("write coils 0-15: False, False", writes);
        Assert.Contains("write coils 0-15: False, True, False", writes);
        Assert.EndsWith("write coils 0-15: " + string.Join(", ", new bool[16]) + "\n", writes);
    }
}
