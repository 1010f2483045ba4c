/*
 * Drives CommandRunner with fakes and no app process. Browser records every script sent.
 * Application resolves three commands by name: Works succeeds, Refuses throws NativeException and
 * Breaks throws InvalidOperationException. Any other name gives default. Each case checks that the
 * runner logs receipt, calls onMessageReceived, then sends exactly one answer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac.Core;
using Evsator.Native;
using Xunit;

namespace Evsator.Tests
{
    public class BridgeTests
    {
        private class Browser : IWebBrowser
        {
            public readonly List<string> Scripts = new List<string>();
            public void SendJavascript(string jscript) => Scripts.Add(jscript);
            public void ClearCache() { }
        }

        private class Command : INativeCommand
        {
            private readonly Exception _exception;
            public Command(Exception exception) => _exception = exception;
            /// <summary>
            /// The runner serialises this anonymous object into the success answer, which the test
            /// expects as {'done':true} with single quotes.
            /// </summary>
            public object State => new { done = true };
            public void Execute() { if (_exception != null) throw _exception; }
        }

        private class Application : IApplication
        {
            /// <summary>
            /// These overloads throw, so a case fails if the runner resolves commands through
            /// anything but ResolveNamed with parameters.
            /// </summary>
            public T Resolve<T>() => throw new NotSupportedException();
            public T ResolveNamed<T>(string name) => throw new NotSupportedException();

            public T ResolveNamed<T>(string name, params Parameter[] parameters)
            {
                var commands = new Dictionary<string, Command>
                {
                    ["Works"] = new Command(null),
                    ["Refuses"] = new Command(new NativeException("Printer's off")),
                    ["Breaks"] = new Command(new InvalidOperationException("boom"))
                };
                // An unknown name returns default(T), null for the command type, which the runner
                // must answer with 'Command not found'.
                return commands.TryGetValue(name, out var command) ? (T)(object)command : default(T);
            }
        }

        /// <summary>
        /// Traced cases: an empty request is invalid. A missing handle, a seven-character handle or
        /// broken JSON gives 'Invalid parameters' under handle '0'. URL-encoded JSON after '?' is
        /// decoded and accepted. A NativeException's message is passed on with its apostrophe
        /// escaped. Any other exception becomes the plain 'Command failed' under the request's own
        /// handle.
        /// </summary>
        [Theory]
        [InlineData("", "NativeBridge.onExecutionFailed('0', 'Invalid request');")]
        [InlineData("evsator:Works", "NativeBridge.onExecutionFailed('0', 'Invalid parameters');")]
        [InlineData("evsator:Works.1234567", "NativeBridge.onExecutionFailed('0', 'Invalid parameters');")]
        [InlineData("evsator:Works.12345678?{not json", "NativeBridge.onExecutionFailed('0', 'Invalid parameters');")]
        [InlineData("evsator:Nothing.12345678", "NativeBridge.onExecutionFailed('0', 'Command not found');")]
        [InlineData("evsator:Works.12345678?%7B%22a%22%3A%221%22%7D", "NativeBridge.onExecutionSuccess('12345678', {'done':true});")]
        [InlineData("evsator:Refuses.12345678", "NativeBridge.onExecutionFailed('12345678', 'Printer\\'s off')")]
        [InlineData("evsator:Breaks.12345678", "NativeBridge.onExecutionFailed('12345678', 'Command failed')")]
        public async Task AnswersEachRequestOnce(string request, string answer)
        {
            var browser = new Browser();
            var json = new JsonSerializer();
            var runner = new CommandRunner(new Application(),
                new CommandReceivedMessage(browser, new ConsoleLogger(browser)),
                new InvalidRequestMessage(browser),
                new InvalidParametersMessage(browser),
                new CommandNotFoundMessage(browser),
                new CommandCompleteMessage(browser, json),
                new CommandFailedMessage(browser),
                json);

            // Awaited so every script is recorded before the check.
            await runner.ExecuteAsync(request);

            Assert.Equal(new[] { "window.console.log('Message has been received')", "NativeBridge.onMessageReceived();", answer }, browser.Scripts);
        }
    }
}
