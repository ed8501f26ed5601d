/*
 * Writes false to Data.numberOfCoils coils from the given start address on station Data.ioStation,
 * one request per coil, and returns 0.
 */
using Modbus.Device;
using System.Threading.Tasks;

namespace TaskScheduler
{
    internal class MakeHardStop
    {
        public static int HardStop
        (
            ModbusIpMaster modbusMaster, // the present Modbus comm link
            ushort coilOutputStartAddress // the coil start address on the I/O hardware
        )
        {
            // 2. Force all IO off

            // Writing all zeros to all hardware outputs

            for (int i = 0; i < Data.numberOfCoils; i++)
            {
                modbusMaster.WriteSingleCoil
                (
                   Data.ioStation,
                    (ushort)(coilOutputStartAddress + i),
                    false
               );
            }

            return 0;
        }
    }
}
