/*
 * Part of the Modbus master stand-in: frames one request at a time in the Modbus TCP header
 * (transaction id, protocol 0, length, unit id), waits for the matching reply and raises an
 * exception reply as SlaveException.
 */
using System.Buffers.Binary;
using System.Net.Sockets;

namespace Modbus.Message
{
    public class ModbusTransport : IDisposable
    {
        readonly TcpClient tcpClient;
        ushort transactionId;

        public ModbusTransport(TcpClient tcpClient) => this.tcpClient = tcpClient;

        /// <summary>Milliseconds to wait for a reply.</summary>
        public int ReadTimeout
        {
            get => tcpClient.GetStream().ReadTimeout;
            set => tcpClient.GetStream().ReadTimeout = value;
        }

        /// <summary>Sends function, address, value and any data bytes; returns the reply's PDU.</summary>
        public byte[] Request(byte unitId, byte function, ushort address, ushort value, byte[]? data = null)
        {
            data ??= [];
            byte[] frame = new byte[12 + data.Length];
            BinaryPrimitives.WriteUInt16BigEndian(frame.AsSpan(0), ++transactionId);
            BinaryPrimitives.WriteUInt16BigEndian(frame.AsSpan(4), (ushort)(6 + data.Length));
            frame[6] = unitId;
            frame[7] = function;
            BinaryPrimitives.WriteUInt16BigEndian(frame.AsSpan(8), address);
            BinaryPrimitives.WriteUInt16BigEndian(frame.AsSpan(10), value);
            data.CopyTo(frame, 12);

            NetworkStream stream = tcpClient.GetStream();
            stream.Write(frame);
            byte[] header = new byte[7];
            stream.ReadExactly(header);
            byte[] pdu = new byte[BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(4)) - 1];
            stream.ReadExactly(pdu);

            if (BinaryPrimitives.ReadUInt16BigEndian(header) != transactionId)
                throw new IOException($"Reply to transaction {BinaryPrimitives.ReadUInt16BigEndian(header)}, expected {transactionId}");
            if (pdu[0] == (function | 0x80))
                throw new SlaveException(function, pdu[1]);
            return pdu;
        }

        public void Dispose() => tcpClient.Dispose();
    }
}
