/*
 * Runs once per trigger. Under a shared hardware lock, it opens a TCP Modbus link, waits
 * Data.modbusDelay and reads the four inputs into MachineState, recording in
 * Data.modbusDelayExhausted whether that failed. It then counts the positions where
 * Data.digitalInputData and the input array agree. Only when that count is 8 does it load
 * the recipes, check today's records in order through TimeInState.InState, record each failure as
 * an alarm and a log line, and write the outputs. Any other count stores a single "No recipes yet
 * configured" alarm. The master is disposed at the end when one was created.
 */
using Modbus.Device;
using Modbus.Extensions;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;

namespace TaskScheduler
{
    internal class Program
    {
        // defines the recipe, the record in the recipe table
        // every record has these fields
        public struct Task
        {
            public int recipeID;            // the ID of the relevant entry in the 'RecipeConfigs' table
            public int channelNmbr;         // the machine channel (i.e., digital input)
            public byte doDayOfWeek;        // 0 = Mon, 1 = Tue, 2 = Wed, 3 = Thu, 4 = Fri, 5 = Sat, 6 = Sun
            public TimeOnly earlyBound;     // 00:00:00 to 00:59:59 -> Late night
                                            // 01:00:00 to 10:59:59 -> Morning
                                            // 11:00:00 to 16:59:59 -> Afternoon
                                            // 17:00:00 to 23:59:59 -> Evening Open in RecipeSetter
            public TimeOnly laterBound;     // also supports a time range for when we run the task. Open in RecipeSetter
            public byte digitalValue;       // 1 -> On, 0 -> Off. Other programs facilitate editing this field.
                                            //    Open in RecipeSetter
            public string notes;            // tool tip assistance. Open in RecipeSetter
            public byte status;             // 0 -> unknown, 1 -> pass, 2 -> fail
        }

        /// <summary>
        /// These copies take Data's values when Program's statics are initialized, so they are
        /// fixed for the run.
        /// </summary>
        public static readonly string IpAddress = Data.ipAddress;
        public static readonly int Port = Data.port;
        public static readonly ushort CoilInputStartAddress = Data.coilInputStartAddress;
        public static readonly ushort CoilOutputStartAddress = Data.coilOutputStartAddress;

        /// <summary>
        /// Filled from the database only in the branch where the input match count is 8.
        /// </summary>
        public static List<Task> eventsList;    // the macro that contains recipes
        /// <summary>
        /// Main itself assigns only digitalValue, setting it to 1 after the recipes are evaluated.
        /// </summary>
        public static Task eventRecord;         // the instance of the recipe that we consider in any one call
        /// <summary>
        /// InState is called without a recipe argument. This static is set to the list index just
        /// before each call.
        /// </summary>
        public static int recipeNmbr;           // index of the present recipe

        /// <summary>
        /// The purpose of this program is two-fold:
        /// 1. Add auditing to Registrar's original cron task
        /// 2. Eliminate the occassional crashes betweeen the DB and the beep trigger event
        /// </summary>
        /// <param name="args"></param>
        static void Main(string[] args)
        {
            // IPAddress.Parse throws a FormatException on a malformed address, and this runs
            // outside the try block, so such an address ends the program before any connection is
            // attempted.
            IPEndPoint remote_ep = new IPEndPoint
                (
                    IPAddress.Parse(IpAddress),
                    Port
                );

            // The event that causes a beep occurred:
            // 1. The Registrar time clock tells us that one of the beep period events has occurred
            // 2. That beep occurrence triggered an instance of this program - the one we're discussing

            ModbusIpMaster modbusMaster;

            MachineState.digitalInputChannels = new bool[Data.numberOfCoils];
            MachineState.digitalOutputChannels = new bool[Data.numberOfCoils];

            // Connecting and reading happen while holding HardwareLock.HardwareMutex, so in this
            // process they do not overlap with other code that locks the same object.
            lock (HardwareLock.HardwareMutex)
            {
                TcpClient client = new TcpClient();

                // These bound each socket send and receive at 2000 ms.
                client.ReceiveTimeout = 2000;
                client.SendTimeout = 2000;

                try
                {
                    client.Connect
                    (
                        remote_ep
                    );

                    modbusMaster = ModbusIpMaster.CreateIp(client);

                    // ***        This program is NOT responsible for opening the relay channels.    ***
                    // *** Examples: 1. runtimeMain::CurrentProcessPageBase()
                    //  Example 2: runtimeMain::StartStopClick() - a click on Configure tile's Start button

                    // The beep is special because we can't let it go unless if it
                    // was turned off by an operator.

                    Thread.Sleep(Data.modbusDelay); // pause a bit after opening the socket

                    // The returned count is ignored; a failed read throws into the catch blocks
                    // below.
                    IO.ReadMachineStateFromIO
                    (
                        master: modbusMaster,
                        coilInputStartAddress: CoilInputStartAddress
                    );

                    // False is set only after both the connect and the input read complete without
                    // throwing.
                    Data.modbusDelayExhausted = false;
                }
                catch (SocketException)
                {
                    // The socket is closed here. With no master, the output write and Dispose below
                    // are skipped by their null checks.
                    client.Close();
                    modbusMaster = null!;
                    Data.modbusDelayExhausted = true;
                }
                catch (Exception e)
                {
                    // Any other failure, including a Modbus error during the read, goes only to
                    // the debug output before taking the same failure path.
                    Debug.WriteLine("TaskScheduler error opening socket to the Modbus I/O controller " + e.GetBaseException());

                    client.Close();
                    modbusMaster = null!;
                    Data.modbusDelayExhausted = true;
                }
            }

            // find the number of array positions where the two arrays agree
            int matches 
            = Data.digitalInputData.Where
                ((value, i) => value == MachineState.digitalInputChannels[i]).Count();

            if (matches == 8)
            {
                // Soft stop. Nothing wrong with the machine, but then
                // again, the beep might be wrong. Remember, the resolution of the
                // beep is 12 notables per minute. Most machines don't require this resolution.
                // the Temperature Controller customer requires the resolution.

                // So, we consider the tables...

                eventsList = Connections.DeserializeRecipeFromDB();
                recipeNmbr = 0;

                // DayOfWeek uses .NET numbering, where Sunday is 0. It is turned into the numbering
                // of doDayOfWeek, where Monday is 0, so a record with 1 runs on Tuesdays.
                int today = ((int)DateTime.Today.DayOfWeek + 6) % 7;

                // This first pass counts today's records so that the two result arrays can be
                // sized exactly.
                int todaysRecipes = 0;
                for (int i = 0; i < eventsList.Count; i++)
                {
                    if (eventsList[i].doDayOfWeek == today)
                    {
                        todaysRecipes++;
                    }
                }

                bool[] arrayOk = new bool[todaysRecipes];
                string[] eventNotes = new string[todaysRecipes];

                // match is the next free slot in arrayOk and eventNotes, in the order today's
                // records appear in the list.
                int match = 0;
                for (int i = 0; i < eventsList.Count; i++)
                {
                    if (eventsList[i].doDayOfWeek == today)
                    {
                        recipeNmbr = i;

                        // the ok var is short for recipe in specified Off... OK state
                        string reason;

                        
                        arrayOk[match] = TimeInState.InState(out reason);

                        // A null reason is replaced, so every evaluated slot has note text.
                        if (reason == null)
                        {
                            reason = "unkown status";
                        }
                        eventNotes[match] = reason;
                        match++;

                        // Evaluation stops at the first failure. Later records for the day are not
                        // evaluated, and the loop below goes through the first match slots only.
                        if (arrayOk[match - 1] == false)
                        {
                            break;
                        }
                    }
                }

                // Each false evaluated slot produces one alarm and one appended log line.
                for (int i = 0; i < match; i++)
                {
                    if (arrayOk[i] == false)
                    {
                        // The log is opened in append mode, with a new writer for each failure.
                        // Its name is jsonPath + "_ProdStats_" + processRunTitle + "_" +
                        // tempFileName + ".txt", and a null processRunTitle adds nothing to the
                        // name.
                        var fileStream = new StreamWriter
                            (
                                Connections.jsonPath
                                    + "_ProdStats_"
                                    + Data.processRunTitle
                                    + "_"
                                    + Data.tempFileName
                                    + ".txt",
                                true
                            );

                        DateTime now = DateTime.Now;
                        // "G" with the invariant culture gives a month/day/year date followed by a
                        // 24-hour time, regardless of the machine's locale.
                        string message = now.ToString("G", DateTimeFormatInfo.InvariantInfo);

                        // The alarm text starts with "#" and the input start address; a start
                        // address of 0 gives "#0, " followed by the time and the note.
                        Connections.StoreAlarm
                        (
                            "#" + CoilInputStartAddress + ", " + message + " " + eventNotes[i]
                        );

                        // Only a fixed marker line is written to the log; the time and reason go
                        // to the alarm store alone.
                        fileStream.WriteLine("*TaskScheduler soft stop");
                        fileStream.Close();
                    }
                }
                // trigger, bring beep machine(s) into OK state
                // write both the ON and the OFF states to the machine.
                // even if unchanged
                eventRecord.digitalValue = 1;

                // Outputs are written only when the connection and read above succeeded.
                if (modbusMaster != null)
                {
                    _ = IOwrite.WriteAllOutputs(modbusMaster);
                }
            }
            else
            {
                // This block means that there is no number of channels
                // configured to run.

                        Connections.StoreAlarm
                            (
                                 "No recipes yet configured",
                                 0,
                                 0
                            );
            }

            // modbusMaster is null after a failed connection, so the null-conditional call skips
            // disposal in that case.
            modbusMaster?.Dispose();
            return;
        }
    }
}
