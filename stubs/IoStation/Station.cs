/*
 * Stand-in for the IO station device (not available here): a Modbus TCP server that answers read
 * coils (1), read discrete inputs (2), write single coil (5) and write multiple coils (15) for any
 * unit id. Inputs and coils are set at start, coils are kept in memory and read back as written,
 * and each write is printed as it arrives.
 */
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;

namespace IoStation;

public class Station
{
    readonly bool[] inputs = new bool[65536];
    readonly bool[] coils = new bool[65536];
    readonly TcpListener listener;

    /// <param name="inputBits">discrete inputs from address 0, e.g. "10100000"</param>
    /// <param name="coilBits">coils from address 0, same form</param>
    public Station(IPEndPoint endPoint, string inputBits, string coilBits)
    {
        listener = new TcpListener(endPoint);
        for (int i = 0; i < inputBits.Length; i++) inputs[i] = inputBits[i] == '1';
        for (int i = 0; i < coilBits.Length; i++) coils[i] = coilBits[i] == '1';
    }

    public void Start()
    {
        listener.Start();
        _ = Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (ObjectDisposedException) { return; }
                catch (SocketException) { return; }
                _ = Task.Run(() => Serve(client));
            }
        });
    }

    public void Stop() => listener.Stop();

    void Serve(TcpClient client)
    {
        using (client)
        {
            NetworkStream stream = client.GetStream();
            byte[] header = new byte[7];
            try
            {
                while (true)
                {
                    stream.ReadExactly(header);
                    byte[] pdu = new byte[BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(4)) - 1];
                    stream.ReadExactly(pdu);
                    byte[] reply = Answer(pdu);
                    BinaryPrimitives.WriteUInt16BigEndian(header.AsSpan(4), (ushort)(reply.Length + 1));
                    stream.Write([.. header, .. reply]);
                }
            }
            catch (EndOfStreamException) { }
            catch (IOException) { }
        }
    }

    byte[] Answer(byte[] pdu)
    {
        byte function = pdu[0];
        int address = BinaryPrimitives.ReadUInt16BigEndian(pdu.AsSpan(1));
        int value = BinaryPrimitives.ReadUInt16BigEndian(pdu.AsSpan(3));
        switch (function)
        {
            case 1:
            case 2:
                // A count outside 1..2000 gets exception 2 in this stub. The Modbus specification
                // answers a bad count with 3 and keeps 2 for a bad address range.
                if (value < 1 || value > 2000 || address + value > 65536) return [(byte)(function | 0x80), 2];
                bool[] table = function == 1 ? coils : inputs;
                byte[] reply = new byte[2 + (value + 7) / 8];
                reply[0] = function;
                reply[1] = (byte)(reply.Length - 2);
                lock (coils)
                    for (int i = 0; i < value; i++)
                        if (table[address + i]) reply[2 + i / 8] |= (byte)(1 << (i % 8));
                return reply;
            case 5:
                if (value != 0 && value != 0xFF00) return [(byte)(function | 0x80), 3];
                lock (coils) coils[address] = value == 0xFF00;
                Console.WriteLine($"write coil {address}: {value == 0xFF00}");
                return pdu[..5];
            case 15:
                // The same holds for the 1..1968 range here. The byte count at pdu[5] is also
                // never checked against the coil count, where the specification answers a mismatch
                // with 3.
                if (value < 1 || value > 1968 || address + value > 65536) return [(byte)(function | 0x80), 2];
                bool[] written = new bool[value];
                for (int i = 0; i < value; i++) written[i] = (pdu[6 + i / 8] & (1 << (i % 8))) != 0;
                lock (coils) written.CopyTo(coils, address);
                Console.WriteLine($"write coils {address}-{address + value - 1}: {string.Join(", ", written)}");
                return pdu[..5];
            default:
                return [(byte)(function | 0x80), 1];
        }
    }
}
