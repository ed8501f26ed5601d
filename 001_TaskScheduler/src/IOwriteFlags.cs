/*
 * The alarm and message flags that IOwrite.WriteAllOutputs sends to coils 8 through 15.
 */
namespace TaskScheduler
{
    internal partial class IOwrite
    {
        public static bool IaAlarm8, IaAlarm9, IaAlarm10, IaAlarm11, IaAlarm12;
        public static bool IaMsg0, IaMsg1, IaMsg2;
    }
}
