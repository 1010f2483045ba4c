/*
 * Starts the example app as a child process through the dotnet host, passing the data folder as
 * its only argument. It then writes each scripted line to the app's standard input and closes it.
 * Printed lines are gathered asynchronously into a list. The test gets that list back once the app
 * exits, or a timeout exception after sixty seconds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Evsator.Tests
{
    /// <summary>
    /// Runs the example, as a user does, on a data folder of the test's own, with console lines on
    /// its input; returns what it printed.
    /// </summary>
    internal static class AppRunner
    {
        /// <summary>
        /// Each call makes a new, uniquely named temp folder. Runs share saved state only when a
        /// test passes the same folder to several Run calls, as the upload and package tests do.
        /// </summary>
        public static string NewDataFolder() => Directory.CreateTempSubdirectory("evsator-test-").FullName;

        public static List<string> Run(string dataFolder, params string[] lines)
        {
            // Falls back to the dotnet command on the PATH when the variable is unset.
            var dotnet = Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet";
            var example = Path.Combine(AppContext.BaseDirectory, "Evsator.Example.dll");
            var startInfo = new ProcessStartInfo(dotnet)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            // ArgumentList passes each entry as one argument, so a data folder path with spaces is
            // not split.
            startInfo.ArgumentList.Add(example);
            startInfo.ArgumentList.Add(dataFolder);

            var output = new List<string>();
            using (var process = Process.Start(startInfo))
            {
                // The handler runs off the test thread, so the list is locked. Null data marks the
                // end of the stream and is skipped.
                process.OutputDataReceived += (sender, e) =>
                {
                    if (e.Data != null) lock (output) output.Add(e.Data);
                };
                // Reading starts before any input is written, so output the app prints while
                // reading its input is drained as it arrives.
                process.BeginOutputReadLine();
                foreach (var line in lines) process.StandardInput.WriteLine(line);
                process.StandardInput.Close();
                // Sixty seconds in milliseconds. Kill(true) ends the whole process tree, and the
                // exception carries the lines seen so far.
                if (!process.WaitForExit(60000))
                {
                    process.Kill(true);
                    throw new TimeoutException("The app did not exit: " + string.Join("\n", output));
                }
                // The parameterless wait also waits for the redirected output to reach its end, so
                // every line is in the list before it is returned.
                process.WaitForExit();
            }
            return output;
        }
    }
}
