using Xunit;

public class MonitorTests
{
    [Fact]
    public void RetriesTheAddressPollsInputsAndHardStopsOnEscape()
    {
        var station = Part.Station("127.0.0.8", 502, "10000101", "11111111");

        string output = Part.Run("003_TaskScheduler", "", Path.GetTempPath(), null, "127.0.0.9\r", "127.0.0.8\r", "\r", "\x1b");
        station.Stop();

        Assert.Contains("ERROR: Please re-scan device", output);
        Assert.Contains("Connected to 127.0.0.8", output);
        Assert.Contains("0b10100001 OR 0xA1", output);
        Assert.Contains("There are no more output actions!", output);
        Assert.Contains("write coils 2000-2007: " + string.Join(", ", new bool[8]), Part.StationLog.ToString());
        Assert.Contains("161\r", output);
    }
}
