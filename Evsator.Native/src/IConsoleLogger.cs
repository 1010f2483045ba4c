/*
 * Writes a single message string to the console log.
 */
namespace Evsator.Native
{
    public interface IConsoleLogger
    {
        void Log(string message);
    }
}
