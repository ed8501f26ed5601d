/*
 * Starts the IO station stand-in on this machine: IoStation PORT [INPUTS] [COILS], where INPUTS and
 * COILS are 0/1 strings from address 0, e.g. "IoStation 502 10100000 1010".
 */
using System.Net;

namespace IoStation;

class Program
{
    static void Main(string[] args)
    {
        var station = new Station(new IPEndPoint(IPAddress.Loopback, int.Parse(args[0])),
            args.Length > 1 ? args[1] : "", args.Length > 2 ? args[2] : "");
        station.Start();
        Console.WriteLine($"IO station listening on 127.0.0.1:{args[0]}");
        Thread.Sleep(Timeout.Infinite);
    }
}
