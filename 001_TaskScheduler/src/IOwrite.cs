/*
 * Pushes alarm and message flags to fixed coils on station Data.ioStation: IaAlarm8 through
 * IaAlarm12 go to coils 8 through 12, and IaMsg0 through IaMsg2 go to coils 13 through 15. A write
 * is sent only when its flag is true, so this method only ever sets coils on and never clears one.
 * It returns 0 whatever was written.
 */
using Modbus.Device;

namespace TaskScheduler
{
    internal partial class IOwrite
    {
        public static int WriteAllOutputs
             (
                 ModbusIpMaster modbusMaster
             )
        {
            // The coil numbers are literals here. They do not depend on the configured output
            // start address used in IO.
            if (IaAlarm8 is not false) modbusMaster.WriteSingleCoil
                (
                    Data.ioStation,
                    8,
                    IaAlarm8
                );

            if (IaAlarm9 is not false) modbusMaster.WriteSingleCoil
                (
                    Data.ioStation,
                    9,
                    IaAlarm9
                );

            if (IaAlarm10 is not false) modbusMaster.WriteSingleCoil
                (
                    Data.ioStation,
                    10,
                    IaAlarm10
                );

            if (IaAlarm11 is not false) modbusMaster.WriteSingleCoil
                (
                    Data.ioStation,
                    11,
                    IaAlarm11
                );

            if (IaAlarm12 is not false) modbusMaster.WriteSingleCoil
                (
                    Data.ioStation,
                    12,
                    IaAlarm12
                );

            if (IaMsg0 is not false) modbusMaster.WriteSingleCoil
                (
                    Data.ioStation,
                    13,
                    IaMsg0
                );

            if (IaMsg1 is not false) modbusMaster.WriteSingleCoil
                (
                    Data.ioStation,
                    14,
                    IaMsg1
                );

            if (IaMsg2 is not false) modbusMaster.WriteSingleCoil
                (
                    Data.ioStation,
                    15,
                    IaMsg2
                );
            
            // The result is always 0, so it cannot tell the caller how many coils were written.
            return 0;
        }
    }
}
