/*
 * Returns the version value from the internal settings as a native command; calling it through
 * INativeCommand stores that value in State.
 */
using System.Collections.Generic;
using Evsator.Native.Settings;

namespace Evsator.Native.Registration {
  public class VersionCommand : INativeCommand {
    private readonly IInternalSettings _settings;

    public string Handle { get; private set; }
    public IReadOnlyDictionary<string, string> Parameters { get; private set; }
    public object State { get; private set; }

    public VersionCommand(IInternalSettings settings) {
      _settings = settings;
    }

    /// <summary>
    /// Handle and Parameters are stored as given; Execute does not read either of them.
    /// </summary>
    public void Initialize(string handle, Dictionary<string, string> parameters) {
      Handle = handle;
      Parameters = parameters;
    }

    public object Execute() {
      return _settings.GetValue(SettingsKey.Version);
    }

    /// <summary>
    /// The interface method returns nothing, so the result is kept in State, which stays null until
    /// this runs.
    /// </summary>
    void INativeCommand.Execute() => State = Execute();
  }
}
