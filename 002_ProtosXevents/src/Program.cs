/*
 * Holds connection settings copied from Data and an in-memory list of timed channel events. The
 * entry point opens a TCP connection to the configured host and port and wraps it in a Modbus
 * master.
 */
using System;
using Modbus.Device;
using System.Net.Sockets;
using static ProtosXevents.Program;
using System.Collections.Generic;
namespace ProtosXevents
{
    internal class Program
    {
        // Server and communication settings
        public static readonly string IpAddress = Data.ipAddress;
        public static readonly int Port = Data.port;

        // Modbus coil addresses
        public static readonly ushort CoilInputStartAddress = Data.coilInputStartAddress; // Start address for Modbus inputs
        public static readonly ushort CoilOutputStartAddress = Data.coilOutputStartAddress; // Start address for Modbus outputs
        public static List<Event> eventsList = new List<Event>();
        /// <summary>
        /// Because Event is a struct, adding eventRecord to eventsList stores a copy, so later
        /// edits to eventRecord leave list entries unchanged.
        /// </summary>
        public static Event eventRecord = new Event();
        public struct Event
        {
            public int recipeID;
            public int channelNmbr;
            public byte doDayOfWeek;
            public TimeOnly doAtTime;
            public byte digitalValue;
            public string notes;
            public byte status;
        }
        public static int recipeNmbr = 0;


        /// <summary>
        /// The TcpClient constructor connects at once and throws SocketException when nothing
        /// accepts, which ends the program.
        /// </summary>
        private static void Main(string[] args)
        {
            // Create a Modbus TCP master for reading and writing
            var client = ModbusIpMaster.CreateIp(new TcpClient(IpAddress, Port));
        }
    }
}
