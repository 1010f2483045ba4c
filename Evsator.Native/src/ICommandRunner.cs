/*
 * Executes one command, given as its raw request string, asynchronously.
 */
using System.Threading.Tasks;

namespace Evsator.Native
{
    public interface ICommandRunner
    {
        Task ExecuteAsync(string request);
    }
}
