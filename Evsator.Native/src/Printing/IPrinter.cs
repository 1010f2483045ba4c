/*
 * Prints a label template a given number of times asynchronously, optionally with a cancellation
 * token.
 */
using System.Threading;
using System.Threading.Tasks;
using Evsator.Native.Printing.Labels;

namespace Evsator.Native.Printing
{
    public interface IPrinter
    {
        Task PrintAsync(Label labelTemplate, int count);
        Task PrintAsync(Label labelTemplate, int count, CancellationToken cancellationToken);
    }
}
