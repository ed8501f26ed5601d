/*
 * Writes false to coils 0 through Data.numberOfCoils minus one, one request per coil, and returns
 * 0.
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
                // The coilOutputStartAddress argument is cast to byte and sent as the station
                // address, while the coil address is just the loop index.
                modbusMaster.WriteSingleCoil
                (
                   (byte)coilOutputStartAddress,
                    (ushort)i,
                    false
               );
            }

            return 0;
        }
    }
}
