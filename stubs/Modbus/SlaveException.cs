/*
 * Part of the Modbus master stand-in: raised when the station answers with an exception reply.
 */
namespace Modbus
{
    public class SlaveException : Exception
    {
        public SlaveException(byte functionCode, byte exceptionCode)
            : base($"Function code {functionCode}: slave exception code {exceptionCode}")
        {
        }
    }
}
