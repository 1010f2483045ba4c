/*
 * Reports a failed command to the page by calling NativeBridge.onExecutionFailed with the handle
 * and the error message as a single-quoted JavaScript string.
 */
using System.Text.RegularExpressions;

namespace Evsator.Native
{
    [Component(typeof(ICommandFailedMessage))]
    public class CommandFailedMessage : ICommandFailedMessage
    {
        private readonly IWebBrowser _browser;

        public CommandFailedMessage(IWebBrowser browser)
        {
            _browser = browser;
        }

        public void Send(string handle, string message)
        {
            // A null or empty message sends nothing, so the page gets no failure call at all.
            if (string.IsNullOrEmpty(message))
                return;

            // The lookbehind matches only quotes that have no backslash in front of them. For
            // example, it's becomes it\'s, while it\'s is left as it is.
            var regex = new Regex("(?<!\\\\)'");
            _browser.SendJavascript("NativeBridge.onExecutionFailed('" + handle + "', '" + regex.Replace(message, "\\'") + "')");
        }
    }
}
