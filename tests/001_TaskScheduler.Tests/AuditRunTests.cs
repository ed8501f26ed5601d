using TaskScheduler;
using Xunit;

public class AuditRunTests
{
    /// <summary>
    /// DayOfWeek counts from Sunday = 0, and adding 6 mod 7 moves Sunday to 6 and Monday to 0; for
    /// example, Wednesday (3) gives 2.
    /// </summary>
    static readonly int today = ((int)DateTime.Today.DayOfWeek + 6) % 7;   // 0 = Mon, as doDayOfWeek

    [Fact]
    public void MatchingInputsAuditTodaysRecordsAndAlarmTheFailingOne()
    {
        string folder = Part.Database("001_TaskScheduler",
            $"insert into ControlEvent values (1, 0, {today}, '00:00:00', '23:59:59', 1, 'passes', 1);" +
            $"insert into ControlEvent values (1, 1, {today}, '00:00:01', '23:59:59', 1, 'fails', 1);" +
            $"insert into ControlEvent values (1, 2, {today}, '00:00:02', '23:59:59', 1, 'not checked', 1);");
        // Coils 0 and 2 start set and coil 1 starts clear. The one alarm expected is for channel
        // 1's "fails" record.
        var station = Part.Station("127.0.0.5", 502, "", "10100000");

        Part.Run("001_TaskScheduler", "", folder, "127.0.0.5");
        station.Stop();

        Assert.Equal(1L, Part.Query(folder, "select count(*) from Alarm"));
        Assert.Matches(@"^#0, .+ channel 1 is not ON .+fails$", (string)Part.Query(folder, "select alarmText from Alarm")!);
        Assert.Contains("*TaskScheduler soft stop", File.ReadAllText(Path.Combine(folder, "TaskScheduler_ProdStats__tempFileName.txt")));
        Assert.Contains("write coil 8: True", Part.StationLog.ToString());
    }

    [Theory]
    [InlineData("127.0.0.6")]   // coils differ from the expected pattern in two places
    [InlineData("127.0.0.7")]   // no station: the failure path
    public void OtherInputsStoreOneNoRecipesAlarm(string address)
    {
        string folder = Part.Database("001_TaskScheduler", "");
        var station = Part.Station("127.0.0.6", 502, "", "00000000");

        Part.Run("001_TaskScheduler", "", folder, address);
        station.Stop();

        // group_concat joins every alarm row with commas, so this equality also proves that
        // exactly one row was stored.
        Assert.Equal("No recipes yet configured", Part.Query(folder, "select group_concat(alarmText) from Alarm"));
        Assert.DoesNotContain("write coil", Part.StationLog.ToString());
    }

    [Fact]
    public void InStateChecksTheChannelOnlyInsideTheWindow()
    {
        TimeOnly now = TimeOnly.FromDateTime(DateTime.Now);
        MachineState.digitalInputChannels = new bool[8];
        Program.recipeNmbr = 0;
        Program.Task record = new() { channelNmbr = 2, digitalValue = 1, notes = "beep" };

        record.earlyBound = now.AddHours(1);
        record.laterBound = now.AddHours(2);
        Program.eventsList = [record];
        Assert.True(TimeInState.InState(out _));
        Assert.False(IOwrite.IaAlarm8);

        // Program.Task is a struct, so eventsList holds a copy of record. After the window
        // changes, the list must be rebuilt for InState to see it. TimeOnly.IsBetween handles a
        // window that wraps past midnight.
        record.earlyBound = now.AddHours(-1);
        record.laterBound = now.AddHours(1);
        Program.eventsList = [record];
        Assert.False(TimeInState.InState(out string reason));
        Assert.Contains("channel 2 is not ON", reason);
        Assert.True(IOwrite.IaAlarm8);

        MachineState.digitalInputChannels[2] = true;
        Assert.True(TimeInState.InState(out _));
    }
}
