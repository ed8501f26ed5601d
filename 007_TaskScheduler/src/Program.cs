/*
 * Runs one weekly recipe against a Modbus TCP I/O station. Main first runs the external table
 * program and waits for it to exit. It then connects to the station, turns all outputs off, and
 * loads the recipe's rows from dbo.ControlEvent into eventsList in order. A polling loop walks
 * that list: on each pass it reads the station, applies the current step once that step is due,
 * and rewrites all outputs. The run ends after the last step or on Esc/Q, and all outputs are
 * turned off at the end.
 */
using Modbus.Device;
using System.Net.Sockets;
using static TaskScheduler.Data;
using static System.Convert;
using Serilog;
using System.Diagnostics;

namespace TaskScheduler;

internal class Program
{
    /// <summary>
    /// One recipe row, filled from the ControlEvent columns of the same names. A status of 1 means
    /// active and a digitalValue of 1 means ON.
    /// </summary>
    public struct Task
    {
        public int recipeID;
        public int channelNmbr;
        public byte doDayOfWeek;
        public TimeOnly earlyBound;
        public TimeOnly laterBound;
        public byte digitalValue;
        public string notes;
        public byte status;
    };

    /// <summary>
    /// Scratch record that is refilled for each row. Task is a struct, so eventsList.Add stores a
    /// copy, and later rows do not overwrite earlier entries.
    /// </summary>
    public static Task eventRecord;
    public static List<Task> eventsList = [];
    public static int recipeNmbr;

    private static void Main(string[] args)
    {
        // Sends logs to three places: the console, a JSON file that takes Warning and above, and a
        // text log that rolls over daily. Each file is capped at 1 GB.
        Log.Logger = new LoggerConfiguration()
            .WriteTo.Console(
                outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
            .WriteTo.File(
                formatter: new Serilog.Formatting.Json.JsonFormatter(),
                path: "important.json",
                restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Warning,
                fileSizeLimitBytes: 1_073_741_824)  // 1 GB
            .WriteTo.File("all-.logs",
                          outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                          fileSizeLimitBytes: 1_073_741_824,  // 1 GB
                          rollingInterval: RollingInterval.Day)
            .MinimumLevel.Debug()       //Necessary for Information and debug events sent to the logs
            .CreateLogger();

        // Declare variables
        int recordCounter = 0;

        String TableFillLocation = Environment.GetEnvironmentVariable("TABLEFILL_PATH") ?? "P:\\TableFill - WEEKLY\\bin\\Debug\\net10.0-windows10.0.17763.0\\TableFill.exe";
        // Start generating task table 
        Process pgm = new Process();
        pgm.StartInfo.FileName = TableFillLocation;
        pgm.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
        // The program runs hidden and to completion, so the recipe query below runs only after it
        // has exited.
        pgm.Start();
        pgm.WaitForExit();

        // args[0] must exist and parse as a 16-bit integer; otherwise an exception ends the run
        // before the station is contacted.
        recipeNmbr = Convert.ToInt16(args[0]);

        // Create a TCP client and connect to Modbus server
        TcpClient modbusClient = CreateTcpClient(ipAddress, port);
        // CreateTcpClient rethrows connection errors, so an unreachable station stops the program
        // before the first hard stop.
        ModbusIpMaster modbusMaster = ModbusIpMaster.CreateIp(modbusClient);

        // Hard stop at program start in case of previous run left outputs ON
        MakeHardStop.HardStop(modbusMaster, coilOutputStartAddress);

        // These copy the fixed MachineState array sizes, 16 and 32.
        numberOfDigitalInputs = MachineState.digitalInputChannels.Length;
        numberOfDigitalOutputs = MachineState.digitalOutputChannels.Length;

        // Declare the connection object
        var builder = new Microsoft.Data.SqlClient.SqlConnectionStringBuilder();
        // Uses Windows authentication against the local default instance. TrustServerCertificate
        // accepts the server certificate without validating its chain.
        builder.DataSource = ".";           //Local laptop instance
        builder.InitialCatalog = "ep5BAStest";
        builder.IntegratedSecurity = true;
        builder.TrustServerCertificate = true;
        var connString = builder.ConnectionString;

        using Microsoft.Data.SqlClient.SqlConnection sqlConnection = new(connString);
        sqlConnection.Open();

        // The sort order matters because the loop below only ever moves forward one entry. A row
        // out of order holds up every row after it.
        string selectString = @"
                    select * 
                    from dbo.ControlEvent 
                    where    recipeID = @recipeID 
                    order by doDayOfWeek, earlyBound";
        Microsoft.Data.SqlClient.SqlCommand command = new(selectString, sqlConnection);
        command.Parameters.AddWithValue("@recipeID", recipeNmbr);
        try
        {
            Microsoft.Data.SqlClient.SqlDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                // Each unboxing cast needs a non-null column of the exact type (int, tinyint as
                // byte, time as TimeSpan, string). A mismatch throws InvalidCastException, and
                // then only the finally block runs.
                eventRecord.recipeID = (int)reader["recipeID"];
                eventRecord.doDayOfWeek = (byte)reader["doDayOfWeek"];
                eventRecord.earlyBound = TimeOnly.FromTimeSpan((TimeSpan)reader["earlyBound"]);
                eventRecord.laterBound = TimeOnly.FromTimeSpan((TimeSpan)reader["laterBound"]);
                eventRecord.channelNmbr = (int)reader["channelNmbr"];
                eventRecord.digitalValue = (byte)reader["digitalValue"];
                eventRecord.status = (byte)reader["status"];
                eventRecord.notes = (string)reader["notes"];

                string digitalStatus;
                if (eventRecord.digitalValue == 1) digitalStatus = "ON"; else digitalStatus = "OFF";
                string rowStatus;
                if (eventRecord.status == 1) rowStatus = "active"; else rowStatus = "inactive";

                //This code produces columnar output, sort of
                Console.Write("do at {0}\tchannel {1}\t{2}\t{3}\t{4}",
                    eventRecord.earlyBound.ToString("HH:mm:ss.fff"),
                    eventRecord.channelNmbr, digitalStatus, rowStatus, eventRecord.notes);
                Console.WriteLine();
                recordCounter++;
                eventsList.Add(eventRecord);
            }
            reader.Close();
            // No database access is needed during the timing loop. The using declaration disposes
            // the connection again when Main exits.
            sqlConnection.Close();
            Log.Information("Recipe {RecipeNmbr} read with {RecordCounter} steps", recipeNmbr, recordCounter);

            // Both counts grow together for each row, so the else branch pauses for a key only if
            // they differ.
            if (eventsList.Count == recordCounter) Console.WriteLine($"\nThis recipe contains {recordCounter} steps.");
            else
            {
                Console.WriteLine("Discrepancy between List<T> count and record counter!");
                Console.WriteLine($"List length is {eventsList.Count} and counter is {recordCounter}.");
                Console.WriteLine("Press the <ANY> key to continue...");
                Console.ReadKey(true);
            }

            // MAJOR PROCESSING LOOP RESIDES HERE
            int index = 0;
            // A step runs once its doDayOfWeek (0 = Mon ... 6 = Sun) and earlyBound have passed;
            // an inactive one is passed over. laterBound does not affect whether a step runs.
            while (index < recordCounter)
            {
                // KeyAvailable keeps this check from blocking. After Esc or q/Q breaks the loop,
                // the completion message and the second hard stop still run.
                if (Console.KeyAvailable)
                {
                    char key = Console.ReadKey(true).KeyChar;
                    if (key == '\u001B' || char.ToUpper(key) == 'Q')
                    {
                        Log.Warning("Recipe {RecipeNmbr} stopped by key at step {Index}", recipeNmbr, index);
                        MakeHardStop.HardStop(modbusMaster, coilOutputStartAddress);
                        break;
                    }
                }
                // A failed read prints its error and waits for a key, which pauses the schedule.
                IOread.ReadAllDigitalInputs(modbusMaster);
                // Steps whose time has already passed all fire on successive iterations; one such
                // as 08:00 started at 09:00 on its day, or on a later day of the week, runs at once.
                int today = ((int)DateTime.Today.DayOfWeek + 6) % 7;
                // && binds tighter than ||. A step is due when its day is earlier in the week than
                // today, or when it falls on today and the time is past earlyBound. For example, a
                // step on day 2 at 14:00 checked on day 2 at 13:59 waits. Checked at 14:00:01, it
                // fires. A step on a later day than today waits.
                if (today > eventsList[index].doDayOfWeek || today == eventsList[index].doDayOfWeek && TimeOnly.FromDateTime(DateTime.Now) > eventsList[index].earlyBound)
                {
                    // An inactive step changes no output but still advances the index.
                    if (eventsList[index].status == 1)
                    {
                        // channelNmbr indexes the 32-entry output image directly, so it must be 0
                        // to 31 or the assignment throws IndexOutOfRangeException. Any
                        // digitalValue other than 1 turns the channel off.
                        if (eventsList[index].digitalValue == 1)
                            MachineState.digitalOutputChannels[eventsList[index].channelNmbr] = true;
                        else MachineState.digitalOutputChannels[eventsList[index].channelNmbr] = false;
                        Log.Information("Channel {Channel} set to {Value}", eventsList[index].channelNmbr, eventsList[index].digitalValue);
                    }
                    // index advances only for a due step. Until then the loop keeps reading and
                    // writing on the same step.
                    index++;
                }
                // The full output image is rewritten on every pass, whether or not a step fired. A
                // write failure waits for a key.
                IOwrite.WriteAllDigitalOutputs(modbusMaster);
            }
            Console.WriteLine("\n\nRecipe has been completed. Program terminates here. See ya...\n\n");
            // Turns every output off after the last step or a key stop, so channels left ON by the
            // recipe are cleared.
            MakeHardStop.HardStop(modbusMaster, coilOutputStartAddress);
            Log.Information("Recipe {RecipeNmbr} completed", recipeNmbr);
        }
        finally
        {
            // Disposes the command and flushes buffered log events to the files, including when a
            // cast or I/O call throws inside the try.
            command?.Dispose();
            Log.CloseAndFlush();
        }
    }

    /// <summary>
    /// The TcpClient constructor connects at once. An error is printed and then rethrown unchanged,
    /// so Main cannot continue without a client.
    /// </summary>
    private static TcpClient CreateTcpClient(string ipAddress, int port)
    {
        try
        {
            return new TcpClient(ipAddress, port);
        }
        catch (Exception e)
        {
            Console.WriteLine("Error creating TCP client: " + e.Message);
            throw; // Rethrow the exception to propagate it to the caller
        }
    }
}
