/*
 * Runs 004_TaskScheduler against a station on port 6969. The fifth input reads False because
 * addresses past the given string start clear.
 */
using Xunit;

public class HelpersTests
{
    [Fact]
    public void ReadsInputsWritesOutputsAndHardStops()
    {
        var station = Part.Station("127.0.0.10", 6969, "1010", "1111");

        string output = Part.Run("004_TaskScheduler", "", Path.GetTempPath(), "127.0.0.10");
        station.Stop();

        Assert.Contains("Input states: True, False, True, False, False", output);
        Assert.Contains("Hard stop:", output);
        Assert.Contains("write coil", Part.StationLog.ToString());
    }
}
