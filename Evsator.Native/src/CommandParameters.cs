/*
 * Holds one request's string parameters, keyed by name, together with its handle. Commands use its
 * accessors, which turn a missing or malformed required value into a NativeException.
 */
using System.Collections.Generic;

namespace Evsator.Native
{
    public class CommandParameters : Dictionary<string, string>
    {
        public string Handle { get; private set; }
        public CommandParameters(string handle)
        {
            Handle = handle;
        }

        /// <summary>
        /// The same message is thrown whether the key is absent or its value does not parse as an
        /// Int32, for example "12a" or "99999999999". commandName only fills in the message text.
        /// </summary>
        public int GetRequiredIntegerParameter(string parameterName, string commandName = "Command")
        {
            int returnValue;
            if (!ContainsKey(parameterName) || !int.TryParse(this[parameterName], out returnValue))
            {
                throw new NativeException($"{commandName} requires the '{parameterName}' parameter.");
            }
            return returnValue;
        }

        public string GetRequiredParameter(string parameterName, string commandName = "Command")
        {
            // A key that is present but holds null counts as missing and also throws.
            // CommandRunner stores JSON null this way.
            return GetValueOrDefault(parameterName)
                   ?? throw new NativeException($"{commandName} requires the '{parameterName}' parameter.");
        }

        private string GetValueOrDefault(string key)
        {
            return ContainsKey(key) ? this[key] : null;
        }
    }
}
