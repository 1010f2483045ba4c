/*
 * Dispatches a request string from the page to a native command and reports the outcome through
 * the message classes. ExecuteAsync first acknowledges receipt. It then parses the request into a
 * command name, an eight-character handle and URL-encoded JSON parameters, and resolves the
 * command registered under that name with those parameters injected. It runs the command
 * synchronously or asynchronously and sends either the command's State as success or a failure
 * message. Each early exit sends exactly one error message and stops.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using Autofac;

namespace Evsator.Native
{
    [Component(typeof(ICommandRunner))]
    public class CommandRunner : ICommandRunner
    {
        private readonly IApplication _application;
        private readonly ICommandReceivedMessage _commandReceivedMessage;
        private readonly IInvalidRequestMessage _invalidRequestMessage;
        private readonly IInvalidParametersMessage _invalidParametersMessage;
        private readonly ICommandNotFoundMessage _commandNotFoundMessage;
        private readonly ICommandCompleteMessage _commandCompleteMessage;
        private readonly ICommandFailedMessage _commandFailedMessage;
        private readonly IJsonSerializer _jsonSerializer;

        public CommandRunner(
            IApplication application,
            ICommandReceivedMessage commandReceivedMessage,
            IInvalidRequestMessage invalidRequestMessage,
            IInvalidParametersMessage invalidParametersMessage,
            ICommandNotFoundMessage commandNotFoundMessage,
            ICommandCompleteMessage commandCompleteMessage,
            ICommandFailedMessage commandFailedMessage,
            IJsonSerializer jsonSerializer)
        {
            _application = application;
            _commandReceivedMessage = commandReceivedMessage;
            _invalidRequestMessage = invalidRequestMessage;
            _invalidParametersMessage = invalidParametersMessage;
            _commandNotFoundMessage = commandNotFoundMessage;
            _commandCompleteMessage = commandCompleteMessage;
            _commandFailedMessage = commandFailedMessage;
            _jsonSerializer = jsonSerializer;
        }

        public async Task ExecuteAsync(string request)
        {
            _commandReceivedMessage.Send();

            if (string.IsNullOrEmpty(request))
            {
                _invalidRequestMessage.Send();
                return;
            }

            // The first eight characters are dropped and the rest is split at '?'. For
            // GetSingle.ab12cd34?%7B%22id%22%3A5%7D, split[0] is GetSingle.ab12cd34 and split[1]
            // holds the encoded parameters. Only split[1] is read after that.
            var split = request.Substring(8).Split('?');
            // The name and the handle must be separated by exactly one dot. GetSingle.ab12cd34
            // gives two parts, but a name that contains a dot gives three parts and is rejected.
            var command = split[0].Split('.');

            if (command.Length != 2)
            {
                _invalidParametersMessage.Send();
                return;
            }

            var name = command[0];
            var handle = command[1];

            // The handle must be exactly eight characters long. It is passed back in the success
            // or failure call for this request.
            if (handle.Length != 8)
            {
                _invalidParametersMessage.Send();
                return;
            }

            var parameters = new CommandParameters(handle);
            if (split.Length > 1)
            {
                try
                {
                    // The query part is URL-decoded and parsed as a JSON object, so {"id":5}
                    // becomes the entry id="5". Non-string values are stored through ToString and
                    // JSON null is stored as null. Any exception while decoding, parsing or adding
                    // the entries lands in the catch and reports invalid parameters.
                    var jsonParameters = _jsonSerializer.Deserialize<Dictionary<string, object>>(HttpUtility.UrlDecode(split[1]));
                    foreach (var jsonParameter in jsonParameters)
                    {
                        parameters.Add(jsonParameter.Key, jsonParameter.Value?.ToString());
                    }
                }
                catch
                {
                    _invalidParametersMessage.Send();
                    return;
                }
            }

            // The parameters are offered both by constructor argument name and by type. A
            // constructor that calls its argument commandParameters, as UploadCommand does, is
            // matched by the TypedParameter.
            var namedParameter = new NamedParameter("parameters", parameters);
            var typedParameter = new TypedParameter(typeof(CommandParameters), parameters);
            // NativeApplication.ResolveNamed returns default for any resolution exception. An
            // unknown name, or a command whose dependencies cannot be built, therefore arrives
            // here as null.
            var nativeCommand = _application.ResolveNamed<INativeCommand>(name, namedParameter, typedParameter);

            if (nativeCommand == null)
            {
                _commandNotFoundMessage.Send();
                return;
            }

            try
            {
                // Commands that implement INativeAsyncCommand are awaited. All other commands run
                // synchronously on the calling thread.
                if (nativeCommand is INativeAsyncCommand nativeAsyncCommand)
                {
                    await nativeAsyncCommand.ExecuteAsync();
                }
                else
                {
                    nativeCommand.Execute();
                }

                // State is read only after a successful run, so a command that never sets it
                // reports null.
                _commandCompleteMessage.Send(handle, nativeCommand.State);
            }
            catch (NativeException exception)
            {
                // A NativeException message, such as the missing-parameter text from
                // CommandParameters, reaches the page unchanged. Any other exception is reported
                // with the fixed text below.
                _commandFailedMessage.Send(handle, exception.Message);
            }
            catch (Exception)
            {
                _commandFailedMessage.Send(handle, "Command failed");
            }
        }
    }
}
