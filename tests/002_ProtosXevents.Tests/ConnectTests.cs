using Xunit;

public class ConnectTests
{
    [Fact]
    public void ConnectsToTheStationAndFailsWithoutOne()
    {
        var station = Part.Station("127.0.0.1", 502, "", "");
        Assert.DoesNotContain("Exception", Part.Run("002_ProtosXevents", "", Path.GetTempPath(), null));
        station.Stop();

        Assert.Contains("SocketException", Part.Run("002_ProtosXevents", "", Path.GetTempPath(), null));
    }
}
