using System;
using System.Collections.Generic;
using torneTec.SystemDesk.Core.Messages;
using torneTec.SystemDesk.Core.Special;

namespace torneTec.SystemDesk.Core {
  /// <summary>
  /// Class for analyzing and holding information provided by command line
  /// </summary>
  public static class CommandLineManager {
    /// <summary>
    /// Empty string, not null, means no project was given on the command line.
    /// </summary>
    private static string project = string.Empty;
    private static readonly IList<RawMessage> messages = new List<RawMessage>();
    private static bool batchMode;
    private static EventHandler BatchModeChanged;

    /// <summary>
    /// Value that determines whether SystemDesk is called in batch mode or not
    /// </summary>
    public static bool BatchMode {
      get {
        return batchMode;
      }
      // Handlers fire only on an actual change, so setting the same value twice raises nothing.
      // The sender passed is the new bool value, not an object.
      set {
        if (batchMode != value) {
          batchMode = value;
          if (BatchModeChanged != null) {
            EventArgs args = new EventArgs();
            BatchModeChanged(BatchMode, args);
          }
        }
      }
    }

    /// <summary>
    /// Event which is raised when the BatchMode changes
    /// </summary>
    public static event EventHandler BatchModeChangedEventHandler {
      add { BatchModeChanged += value; }
      remove { BatchModeChanged -= value; }
    }

    private static bool register;
    private static bool unregister;
    private static bool noGui;
    private static bool embedding;
    private static bool reset;

    /// <summary>
    /// Command line argument indicating that SystemDesk should be register and then should be exit
    /// </summary>
    public static bool Register { get { return register; } }

    /// <summary>
    /// Command line argument indicating that SystemDesk should be unregister and then should be exit
    /// </summary>
    public static bool Unregister { get { return unregister; } }

    /// <summary>
    /// Command line argument indicating that SystemDesk should be started without GUI
    /// </summary>
    public static bool NoGui { get { return noGui; } }

    /// <summary>
    /// Path to project which should be opened
    /// </summary>
    public static string Project { get { return project; } }

    /// <summary>
    /// Command line argument indicating that SystemDesk is started by OLE
    /// </summary>
    public static bool Embedding { get { return embedding; } }

    /// <summary>
    /// Command line argument indicating that the setting of the SystemDesk GUI shall be reseted
    /// </summary>
    public static bool Reset { get { return reset; } }

    /// <summary>
    /// Messages that should be shown according to the command line arguments
    /// </summary>
    public static IEnumerable<RawMessage> Messages { get { return messages; } }

    /// <summary>
    /// Analyzes the command line arguments and initializes the argument properties of this class
    /// </summary>
    public static void Initialize() {
      //process options
      string[] commandLineArgs = System.Environment.GetCommandLineArgs();
      // Index 0 is the executable path. A first argument without a leading '-' or '/' is taken as
      // the project path, and option parsing then starts after it.
      int optionStart = 1;
      if (commandLineArgs.Length > 1) {
        string firstArgument = commandLineArgs[1];
        if (!firstArgument.StartsWith("-") && !firstArgument.StartsWith("/")) {
          project = firstArgument;
          optionStart = 2;
        }
      }
      // Options are compared trimmed and case-insensitively. A later project argument overwrites
      // one given positionally, and the last one wins.
      for (int i = optionStart; i < commandLineArgs.Length; i++) {
        string option = commandLineArgs[i];
        switch (option.Trim().ToLower()) {
          // Only the dash form is accepted for batchmode and embedding. "/batchmode" falls to the
          // default case and is reported as unknown.
          case "-batchmode":
            // The unhandled exception filter is switched to batch mode too, so both stay in step.
            BatchMode = true;
            UnhandledExceptionFilter.BatchMode = true;
            break;
          case "-embedding":
            embedding = true;
            break;
          case "-register":
          case "/register":
            register = true;
            break;
          case "-unregister":
          case "/unregister":
            unregister = true;
            break;
          case "-nogui":
          case "/nogui":
            noGui = true;
            break;
          case "-reset":
          case "/reset":
            reset = true;
            break;

          //option with an argument
          case "-project":
          case "/project":
          case "-file":
          case "/file":
            // This consumes the next argument as the value. When the option is last, the error
            // message names the option itself, at i - 1.
            i++;
            if (i < commandLineArgs.Length) {
              project = commandLineArgs[i];
            } else {
              messages.Add(new InvalidValueForCommandLineArgumentMessage(commandLineArgs[i - 1]));
            }
            break;

          //unknown options
          default:
            // Unknown options are collected as messages instead of stopping the parse, so every
            // bad argument is reported.
            messages.Add(new InvalidCommandLineArgumentMessage(option));
            break;
        }
      }
    }
  }
}
