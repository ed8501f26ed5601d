/*
 * Runs a weekly on/off schedule for one recipe against a Modbus TCP I/O module. Main connects,
 * forces all outputs off and loads the recipe's events from SQL Server, ordered by weekday and
 * time. It then loops: each pass reads inputs, applies the next event once its weekday and time
 * have passed, and writes the outputs. The event list and the MachineState arrays carry data
 * between these steps. Escape or Q ends the run early, and both ways out finish with a hard stop.
 */
using System;
using System.Net.Sockets;
using Modbus.Device;
using Microsoft.Data.SqlClient;

namespace ProtosXevents;

class Program
{
    public static readonly string IpAddress = "10.10.1.1";                    // BLPC IP address
    public static readonly int Port = 502;
    public static readonly ushort CoilInputStartAddress = 0;
    public static readonly ushort CoilOutputStartAddress = 0;
    /// <summary>
    /// A scratch record reused for every row. Because Event is a struct, Add stores a copy, so
    /// overwriting it for the next row leaves earlier list entries unchanged.
    /// </summary>
    public static Event eventRecord;
    public static List<Event> eventsList = new List<Event>();
    public static int recipeNmbr;
    /* Program run-time parameters */
    public struct Event
    {
        public int recipeID;
        public int channelNmbr;
        /// <summary>
        /// 0 is Monday through 6 is Sunday, matching the weekday conversion in the main loop.
        /// </summary>
        public byte doDayOfWeek;
        public TimeOnly doAtTime;
        /// <summary>
        /// 1 means ON; any other value is treated as OFF. Likewise, status 1 means active.
        /// </summary>
        public byte digitalValue;
        public string notes;
        public byte status;
    }

    #region MAIN
    static void Main(string[] args)
    {
        int recordCounter = 0;
        int errorCount = 0;
        // The first argument is the recipe number. Running with no argument makes args[0] throw,
        // and a value outside the 16-bit range makes the conversion throw.
        recipeNmbr = Convert.ToInt16(args[0]);
        TcpClient? client = CreateTcpClient(IpAddress, Port);
        ModbusIpMaster master = ModbusIpMaster.CreateIp(client);
        // Starts from a known all-off state before any event is applied.
        _ = MakeHardStop.HardStop(master, Data.coilOutputStartAddress);       // debug line #1
        Data.numberOfDigitalInputs = MachineState.digitalInputChannels.Length;
        Data.numberOfDigitalOutputs = MachineState.digitalOutputChannels.Length;

        using SqlConnection conn = new SqlConnection("Server = .; Database = ep5BAStest; Integrated Security = SSPI; TrustServerCertificate = true");
        conn.Open();
        // Ordering by weekday, then time, lets the loop walk the list with one index, since each
        // event can only fire after the one before it.
        SqlCommand command = new SqlCommand("select * from dbo.ControlEventWeekly where recipeID = @recipeID order by doDayOfWeek, doAtTime", conn);
        command.Parameters.AddWithValue("@recipeID", recipeNmbr);

        try
        {
            SqlDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {   // display logic just for this method of Program...
                // Direct casts need exact column types, for example tinyint for the byte fields,
                // and a database null in any column, including notes, throws.
                eventRecord.recipeID = (int)reader["recipeID"];
                eventRecord.doDayOfWeek = (byte)reader["doDayOfWeek"];
                eventRecord.doAtTime = TimeOnly.FromTimeSpan((TimeSpan)reader["doAtTime"]);
                eventRecord.channelNmbr = (int)reader["channelNmbr"];
                eventRecord.digitalValue = (byte)reader["digitalValue"];
                eventRecord.status = (byte)reader["status"];
                eventRecord.notes = (string)reader["notes"];

                var onOff = eventRecord.digitalValue == 1 ? "ON" : "OFF";
                var runStatus = eventRecord.status == 1 ? "active" : "inactive";
                Console.WriteLine($"do at {eventRecord.doAtTime.ToString("HH:mm:ss.fff")}\tchannel {eventRecord.channelNmbr}\t{onOff}\t{runStatus}\t{eventRecord.notes}");
                recordCounter++;
                eventsList.Add(eventRecord);
            };
            reader.Close();
            conn.Close();
        }
        finally
        {
            if (command != null)
                command.Dispose();
        }

        // Each row read adds exactly one list entry, so a mismatch here only pauses for a key and
        // does not stop the run.
        if (eventsList.Count == recordCounter)
            Console.WriteLine($"\nThis recipe contains {recordCounter} steps.");
        else
        {
            Console.WriteLine("Discrepancy between List<T> count and record counter!");
            Console.WriteLine($"List length is {eventsList.Count} and counter is {recordCounter}.");
            Console.WriteLine("Press the <ANY> key to continue...");
            Console.ReadKey(true);
        }

        int i = 0;
        // i advances only when the current event's time has passed, so between events the loop
        // keeps re-reading inputs and re-writing outputs.
        while (i < recordCounter)
        {
            // KeyAvailable keeps the check non-blocking, so the schedule continues when no key is
            // pressed.
            if (Console.KeyAvailable)
            {
                bool quit;
                switch (Console.ReadKey(true).KeyChar)
                {
                    case '\x1b': // <ESC>
                    case 'Q':
                    case 'q':
                        quit = true;
                        break;
                    default:
                        quit = false;
                        break;
                }
                if (quit)
                {
                    MakeHardStop.HardStop(master, Data.coilOutputStartAddress);
                    break;
                }
            }
            IO.ReadMachineStateToIO(master, CoilInputStartAddress);

            #region GOING_TARNATION
            /* Compare the day of week (0 = Mon ... 6 = Sun) and time of day to the "doDayOfWeek" and "doAtTime" values. If they are past them,
             * assign the digital value of an active step (eventList array) to the digitalOutputChannels array element specified by channelNmbr
             * (again eventsList array), then increment the index to the next element in eventsList.*/
            int today = ((int)DateTime.Today.DayOfWeek + 6) % 7;
            // The weekday mapping turns Sunday=0 into 6 and Monday=1 into 0. An event fires when
            // today is later in the week, or on the same day once the current time is past
            // doAtTime. For example, on Wednesday (2) at 10:00, both a Tuesday event and a
            // Wednesday 09:30 event fire. There is no wrap into the next week, so events for
            // earlier weekdays fire at once.
            if (today > eventsList[i].doDayOfWeek || today == eventsList[i].doDayOfWeek && TimeOnly.FromDateTime(DateTime.Now) > eventsList[i].doAtTime)
            {
                // Inactive events change no output, but they still advance the index.
                if (eventsList[i].status == 1)
                {
                    // channelNmbr indexes the 16-element output array directly, so it must be 0 to
                    // 15.
                    if (eventsList[i].digitalValue == 1)
                        MachineState.digitalOutputChannels[eventsList[i].channelNmbr] = true;
                    else MachineState.digitalOutputChannels[eventsList[i].channelNmbr] = false;
                }
                i++;
            }
            #endregion

            // Outputs are written on every pass, even when nothing has changed.
            IO.WriteMachineStateToIO(master, CoilOutputStartAddress);
        }

        Console.WriteLine("\n\nRecipe has been completed. Program terminates here. See ya...\n\n");
        // Runs after the last event and also after a quit, so a quit turns the outputs off twice.
        _ = MakeHardStop.HardStop(master, Data.coilOutputStartAddress);
        /* Main()'s curly brace ends here, this program should be terminated */
    }

    static TcpClient CreateTcpClient(string ipAddress, int port)
    {
        try
        {
            return new TcpClient(Data.ipAddress, Data.port);
        }
        catch (Exception ex)
        {
            Console.WriteLine("Error creating TCP client: " + ex.Message);
            // Rethrows after logging, because Main cannot create the Modbus master without a
            // connection.
            throw;
        }
    }
    #endregion
}
