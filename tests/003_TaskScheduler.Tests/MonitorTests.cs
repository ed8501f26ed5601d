/*
 * Drives 003_TaskScheduler by typed keys. One test checks the retry after an address nobody
 * listens on and the printed input byte. The other checks that polling goes on after an error
 * reply.
 */
using System.Net;
using System.Net.Sockets;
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
        // Inputs 10000101 set bits 0, 5 and 7. Printed high bit first, that is 10100001, which is
        // 0xA1 or 161.
        Assert.Contains("0b10100001 OR 0xA1", output);
        Assert.Contains("There are no more output actions!", output);
        Assert.Contains("write coils 2000-2007: " + string.Join(", ", new bool[8]), Part.StationLog.ToString());
        Assert.Contains("161\r", output);
    }

    [Fact]
    public void KeepsPollingAfterAFailedRead()
    {
        // A station that answers the first input read with a slave error and later ones with input 0 on.
        var listener = new TcpListener(IPAddress.Parse("127.0.0.10"), 502);
        listener.Start();
        _ = Task.Run(() =>
        {
            using var client = listener.AcceptTcpClient();
            var stream = client.GetStream();
            byte[] request = new byte[12];
            for (int reads = 0; ; reads++)
            {
                stream.ReadExactly(request);
                // The first reply is an exception (function 0x82, code 4) with length 3. Later
                // replies carry data byte 1, so input 0 reads on.
                stream.Write(reads == 0 ? [.. request[..5], 3, request[6], 0x82, 4] : [.. request[..5], 4, request[6], 2, 1, 1]);
            }
        });

        string output = Part.Run("003_TaskScheduler", "", Path.GetTempPath(), null, "127.0.0.10\r", "\x1b");
        listener.Stop();

        Assert.Contains("ERROR: reading inputs failed (1616)", output);
        Assert.Contains("0b00000001 OR 0x01", output);
    }
}
