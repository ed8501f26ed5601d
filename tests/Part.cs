// Test helper: runs a part's built program in a terminal (script), as a user would, so that its
// console key checks work; makes its database from the part's shipped schema; and starts the IO
// station stand-in, keeping what it prints.
using System.Diagnostics;
using System.Net;
using Microsoft.Data.Sqlite;

static class Part
{
    public static readonly StringWriter StationLog = new();

    static Part() => Console.SetOut(TextWriter.Synchronized(StationLog));

    public static IoStation.Station Station(string address, int port, string inputs, string coils)
    {
        StationLog.GetStringBuilder().Clear();
        var station = new IoStation.Station(new IPEndPoint(IPAddress.Parse(address), port), inputs, coils);
        station.Start();
        return station;
    }

    /// <summary>A new working directory holding ep5BAStest.db made from the part's schema and the given rows.</summary>
    public static string Database(string part, string rows)
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "DigitalIoRecipes.slnx"))) root = Path.GetDirectoryName(root)!;
        string folder = Directory.CreateTempSubdirectory().FullName;
        using var connection = new SqliteConnection($"Data Source={Path.Combine(folder, "ep5BAStest.db")};Pooling=false");
        connection.Open();
        using var command = new SqliteCommand(File.ReadAllText(Path.Combine(root, part, "db", "ep5BAStest.sql")) + rows, connection);
        command.ExecuteNonQuery();
        return folder;
    }

    public static object? Query(string folder, string sql)
    {
        using var connection = new SqliteConnection($"Data Source={Path.Combine(folder, "ep5BAStest.db")};Pooling=false");
        connection.Open();
        return new SqliteCommand(sql, connection).ExecuteScalar();
    }

    /// <summary>Runs the part, typing each key a second apart, and returns what it printed.</summary>
    public static string Run(string part, string args, string folder, string? stationIp, params string[] keys)
    {
        var start = new ProcessStartInfo("script", ["-qec", $"dotnet {Path.Combine(AppContext.BaseDirectory, part + ".dll")} {args}", "/dev/null"])
        {
            WorkingDirectory = folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        if (stationIp != null) start.Environment["IO_STATION_IP"] = stationIp;
        start.Environment["TABLEFILL_PATH"] = Path.Combine(AppContext.BaseDirectory, "TableFill");
        using var process = Process.Start(start)!;
        var output = process.StandardOutput.ReadToEndAsync();
        foreach (string key in keys)
        {
            Thread.Sleep(1000);
            process.StandardInput.Write(key);
            process.StandardInput.Flush();
        }
        if (!process.WaitForExit(30000)) process.Kill(true);
        return output.Result;
    }
}
