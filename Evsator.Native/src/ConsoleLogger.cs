/*
 * Writes a message to the page's window.console.log. Single quotes without a backslash in front
 * are escaped the same way CommandFailedMessage escapes them.
 */
using System.Text.RegularExpressions;

namespace Evsator.Native
{
    [Component(typeof(IConsoleLogger))]
    public class ConsoleLogger : IConsoleLogger
    {
        private readonly IWebBrowser _browser;

        public ConsoleLogger(IWebBrowser browser)
        {
            _browser = browser;
        }

        public void Log(string message)
        {
            // Null or empty messages are dropped without calling the browser.
            if (!string.IsNullOrEmpty(message))
            {
                var regex = new Regex("(?<!\\\\)'");
                _browser.SendJavascript("window.console.log('" + regex.Replace(message, "\\'") + "')");
            }
        }
    }
}
