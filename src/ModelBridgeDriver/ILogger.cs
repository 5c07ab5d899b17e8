/*
 * Declares a single method that takes a LogType for printing.
 */
namespace ModelBridgeDriver
{
    public interface ILogger
    {
        void printLogMessages(LogType log);
    }
}
