/*
 * Asks for the module address on the console, retries until a TCP connection opens, then wraps it
 * in a Modbus master and polls the eight inputs forever. Each pass prints the input value in
 * binary and hex on the same console line, and a waiting key is handled between reads. Escape
 * switches every output off through HardStop and ends the process with an unhandled exception,
 * Delete is ignored, and any other key prints the task list.
 */
using Modbus.Device;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using static TaskScheduler.IOread;
using static TaskScheduler.IOwrite;
using static TaskScheduler.MakeHardStop;

namespace TaskScheduler
{
    internal class Program
    {
        public static List<Task> eventsList = new List<Task>();
        /// <summary>
        /// Record whose digitalValue WriteAllDigitalOutputs turns into output bits.
        /// </summary>
        public static Task eventRecord;

        public static int recipeNmbr;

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
        }

        private static void Main(string[] args)
        {

            TcpClient? tcpClient = null;

            //Creating main modbus master

            Console.WriteLine($"\r\nTask Scheduler - Opto22 - Osprey  Version 1.0.0.0");

            string ipAddress = Console.ReadLine();

            // Only a SocketException from the connect is caught; each failure reads a fresh
            // address from the console.
            while (tcpClient == null)
            {
                try { 
                tcpClient = new TcpClient(ipAddress, Data.port);
                    Console.WriteLine($"Connected to {ipAddress}");

                }
            catch (SocketException e)
            {
                    Console.WriteLine($"ERROR: Please re-scan device");
                    ipAddress = Console.ReadLine();

                }
            }
            ModbusIpMaster modbusMaster = ModbusIpMaster.CreateIp(tcpClient);
            // Read timeout in milliseconds for Modbus replies.
            modbusMaster.Transport.ReadTimeout = 1000;
            Data.numberOfDigitalOutputs = 8;
            Data.numberOfDigitalInputs = 8;

            // The shared arrays must exist before the loop, because every read writes into them.
            MachineState.digitalInputChannels = new bool[Data.numberOfDigitalInputs];
            MachineState.digitalOutputChannels = new bool[Data.numberOfDigitalOutputs];

            Console.WriteLine("\r\nThe Operation Checks have begun...");
            Console.WriteLine("\r\nPress [Esc] to STOP and \r\n[Enter] show incomplete event(s) in task list");



            while (true)
            {
                try
                {
                    ushort inputResult = (ushort)ReadAllDigitalInputs(modbusMaster);

                    // The trailing carriage return makes the next pass print over this line; an input
                    // value of 5 shows as 0b00000101 OR 0x05.
                    Console.Write($"FROM CONNECTOR:  0b{Convert.ToString(inputResult, 2).PadLeft(8, '0')} OR 0x{inputResult.ToString("X2")}\r" );
                }
                catch (SocketException e)
                {
                    // A failed read is shown on the same line, and polling goes on.
                    Console.Write($"ERROR: reading inputs failed ({e.ErrorCode})\r");
                }

                if (Console.KeyAvailable)
                    switch (Console.ReadKey().Key)
                    {
                        case ConsoleKey.Escape:
                            // This clears the same coils the write path sets.
                            Console.WriteLine(HardStop(modbusMaster, Data.coilOutputStartAddress));
                            throw new Exception("Operator pressed key");
                        case ConsoleKey.Delete:
                            break;

                        case ConsoleKey.Enter:
                        case ConsoleKey.Backspace:
                        default:

                            StringBuilder os = new StringBuilder();
                            foreach (Program.Task rs in eventsList)
                            {
                                os.AppendLine($"do at {rs.earlyBound}\tchannel {rs.channelNmbr}\t{(rs.digitalValue == 1 ? "ON" : "OFF")}\t{rs.notes}");
                            }
                            // An empty eventsList leaves the builder empty, which selects the
                            // message.
                            if (os.ToString() == "")
                                Console.WriteLine("There are no more output actions!");
                            else
                                Console.WriteLine(os.ToString());

                            break;
                    }
            }

        }



    }
}
