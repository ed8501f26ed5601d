/*
 * Stand-in for the Modbus master library the parts were written against, which no registry here
 * serves. A Modbus TCP master with only the members the parts call: read coils (function code 1),
 * read discrete inputs (2), write single coil (5) and write multiple coils (15). Calls without a
 * slave id go to unit 1.
 */
using System.Net.Sockets;
using Modbus.Extensions;
using Modbus.Message;

namespace Modbus.Device
{
    public class ModbusIpMaster : IDisposable
    {
        const byte DefaultSlaveAddress = 1;

        ModbusIpMaster(TcpClient tcpClient) => Transport = new ModbusTransport(tcpClient);

        public ModbusTransport Transport { get; }

        public static ModbusIpMaster CreateIp(TcpClient tcpClient) => new ModbusIpMaster(tcpClient);

        public bool[] ReadCoils(ushort startAddress, ushort numberOfPoints) =>
            ReadCoils(DefaultSlaveAddress, startAddress, numberOfPoints);

        public bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints) =>
            Transport.Request(slaveAddress, 1, startAddress, numberOfPoints).Unpack(2, numberOfPoints);

        public bool[] ReadInputs(ushort startAddress, ushort numberOfPoints) =>
            Transport.Request(DefaultSlaveAddress, 2, startAddress, numberOfPoints).Unpack(2, numberOfPoints);

        public void WriteSingleCoil(ushort coilAddress, bool value) =>
            WriteSingleCoil(DefaultSlaveAddress, coilAddress, value);

        public void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value) =>
            Transport.Request(slaveAddress, 5, coilAddress, value ? (ushort)0xFF00 : (ushort)0);

        public void WriteMultipleCoils(ushort startAddress, bool[] data)
        {
            byte[] packed = data.Pack();
            Transport.Request(DefaultSlaveAddress, 15, startAddress, (ushort)data.Length, [(byte)packed.Length, .. packed]);
        }

        public void Dispose() => Transport.Dispose();
    }
}
