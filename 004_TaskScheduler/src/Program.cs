/*
 * Holds the scheduler's recipe tasks as static state: a shared task list, one working task record
 * and a recipe number.
 */
using Modbus.Device;
using System;
using System.Collections.Generic;
using System.Threading.Channels;
using System.Threading.Tasks;
namespace TaskScheduler
{
    class Program
    {
        public static  List<Task> eventsList = new List<Task>();
        public static Task eventRecord;
        public static int recipeNmbr;

        /// <summary>
        /// Because this nested struct is named Task, an unqualified Task inside Program means this
        /// struct and not System.Threading.Tasks.Task.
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
        }

        static void Main(string[] args)
        {
            using var modbusMaster = ModbusIpMaster.CreateIp(new System.Net.Sockets.TcpClient(Data.ipAddress, Data.port));
            Console.WriteLine($"Inputs read: {IOread.ReadAllDigitalInputs(modbusMaster)}");
            Console.WriteLine($"Input states: {string.Join(", ", MachineState.digitalInputChannels)}");
            Console.WriteLine($"Outputs written: {IOwrite.WriteAllDigitalOutputs(modbusMaster)}");
            Console.WriteLine($"Hard stop: {MakeHardStop.HardStop(modbusMaster, Data.coilOutputStartAddress)}");
        }

    }
}
