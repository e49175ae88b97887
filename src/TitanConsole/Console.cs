/*
 * Runs an in-game command console. Awake builds colored level prefixes and hooks Unity's log
 * callback, so each log line and each command result passes through Print to the OnOutput
 * listeners. Commands sit in a static keyword-to-handler table; Eval echoes the input, takes the
 * first space-separated word as keyword and passes the rest to the handler as one trimmed string.
 * Entered commands go into a static history list that can be stepped through both ways, loaded
 * from PlayerPrefs as JSON in Awake and saved in OnDestroy when saveCommandHistory is set. Print,
 * Eval and SaveHistory read the instance, so Awake must run before they are called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TitanUtil;
using Newtonsoft.Json;
using Game.Core.Common;

using UnityEngine;

namespace TitanConsole
{
    public class Console : MonoBehaviour
    {
        #region delegate
        public delegate void ConsoleListener(string line);

        public delegate void RegisterLogDelegate(string logString, string stackTrace, LogType type);
        
        #endregion

        #region EventHandles

        /// <summary>
        /// Gets the raw message, stack trace and type after the console line has been printed;
        /// TitanConsolRegisterLogCallback replaces any earlier subscribers.
        /// </summary>
        public static event RegisterLogDelegate regLogDelegate;
        /// <summary>
        /// Receives every string that Print lets through.
        /// </summary>
        public static event ConsoleListener OnOutput;
        #endregion

        /// <summary>
        /// Set in Awake; static methods read settings from it.
        /// </summary>
        public static Console instance = null;
        private static Dictionary<string, ConsoleCommand> commands = new Dictionary<string, ConsoleCommand>();


        private static int commandHistoryCount { get { return commandHistory.Count; } }

        private static bool isCommandHistoryEmpty { get { return commandHistory.Count == 0 ? true : false; } }

        [SerializeField]
        public bool defaultHide = true;

        [SerializeField]
        private bool includeThreadedLogs = false;

        [SerializeField]
        private bool saveCommandHistory = true;
        [SerializeField]
        private int commandHistoryLimit = 20;

        [SerializeField]
        private Color32 logDebugColor = new Color32(41, 255, 87, 0);
        [SerializeField]
        private Color32 logWarningColor = new Color32(255, 222, 36, 0);
        [SerializeField]
        private Color32 logErrorColor = new Color32(248, 15, 251, 0);
        [SerializeField]
        private Color32 logAssertColor = new Color32(255, 0, 0, 0);
        [SerializeField]
        private Color32 logExceptionColor = new Color32(255, 77, 24, 0);
        /// <summary>
        /// When true, Print drops empty strings instead of sending them to listeners.
        /// </summary>
        private bool allowEmptyOutput = false;
        private static string commandHistoryPrefsKey = "ConsoleCommandHistory";
        private static List<string> commandHistory = new List<string>();
        /// <summary>
        /// One-based cursor into commandHistory; -1 means the user is not browsing history.
        /// </summary>
        private static int commandHistoryPosition = -1;

        private bool newlineAfterCommandOutput = false;

        private static string INVALID_COMMAND_STRING;
        private static string COMMAND_NOT_FOUND_STRING;
        private static string DEBUG_STRING;
        private static string WARNING_STRING;
        private static string ERROR_STRING;
        private static string ASSERT_STRING;
        private static string EXCEPTION_STRING;
        void Awake()
        {
            // The prefix strings are built before the log callback is registered, because
            // HandleUnityLog uses them for every message.
            instance = this;
            DontDestroyOnLoad(this);
            INVALID_COMMAND_STRING = Color("Invalid command", "58ACFA");
            COMMAND_NOT_FOUND_STRING = Color("Command not found", "58ACFA");
            DEBUG_STRING = Color("DEBUG ", Color2Hex(logDebugColor));
            WARNING_STRING = Color("WARN  ", Color2Hex(logWarningColor));
            ERROR_STRING = Color("ERROR ", Color2Hex(logErrorColor));
            ASSERT_STRING = Color("ASSERT ", Color2Hex(logAssertColor));
            EXCEPTION_STRING = Color("EXCEPTION ", Color2Hex(logExceptionColor));

            // The threaded variant also receives messages logged from other threads.
            if (includeThreadedLogs)
            {
                Application.RegisterLogCallbackThreaded(HandleUnityLog);
            }
            else
            {
                Application.RegisterLogCallback(HandleUnityLog);
            }

            if (saveCommandHistory)
            {
                LoadHistory();
            }
        }

        void OnDestroy()
        {
            if (saveCommandHistory)
            {
                SaveHistory();
            }
        }

        /// <summary>
        /// Builds the console line as a colored level prefix plus the message, e.g. a Warning "low
        /// hp" becomes WARNING_STRING + "low hp".
        /// </summary>
        private void HandleUnityLog(string logString, string trace, LogType logType)
        {
            string output = string.Empty;

            switch (logType)
            {
                case LogType.Log:
                    output += DEBUG_STRING;
                    break;
                case LogType.Warning:
                    output += WARNING_STRING;
                    break;
                case LogType.Error:
                    output += ERROR_STRING;
                    break;
                case LogType.Assert:
                    output += ASSERT_STRING;
                    break;
                case LogType.Exception:
                    output += EXCEPTION_STRING;
                    break;
                // Any log type not listed is neither printed nor forwarded.
                default:
                    return;
            }
            output += logString;


            Print(output);

            if (regLogDelegate != null)
            {
                regLogDelegate(logString, trace, logType);
            }
        }
        
        /// <summary>
        /// Returns true only when the keyword was registered and has been removed.
        /// </summary>
        public bool RemoveCommand(string command)
        {
            if (commands.ContainsKey(command))
            {
                commands.Remove(command);
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Adds the command.
        /// </summary>
        /// <returns><c>true</c>, if command was added, <c>false</c> otherwise.</returns>
        /// <param name="command">Command Keyword </param>
        /// <param name="description">Description of the command.</param>
        /// <param name="method">Function that is called with the string arguments and returns a string to be printed to console.</param>
        /// <param name="helpText">Help text.</param>
        public static bool AddCommand(string command, string description, Func<string, string> method, string helpText)
        {
            if (string.IsNullOrEmpty(command))
            {
                Log.Warn("command is empty, ignored");
                return false;
            }

            // Registering a keyword again replaces its earlier handler instead of failing.
            if (commands.ContainsKey(command))
            {
                commands.Remove(command);
            }


            ConsoleCommand c = new ConsoleCommand(description, method, helpText);
            commands.Add(command, c);

            return true;
        }

        /// <summary>
        /// Every call first echoes the input in light blue, then prints and returns one result
        /// line: an error text, the handler's output or the exception message.
        /// </summary>
        public static string Eval(string command)
        {
            string output = string.Empty;
            Print("> " + Color(command, "AADDFF"));

            if (string.IsNullOrEmpty(command))
            {
                output = INVALID_COMMAND_STRING;
                return Print(output);
            }


            // Only single spaces are split on, so the keyword is everything before the first
            // space.
            string[] splits = command.Split(new char[]{ ' ' });

            string keyword = splits[0];


            if (!commands.ContainsKey(keyword))
            {
                output = COMMAND_NOT_FOUND_STRING;
                return Print(output);
            }

            // For example "give sword  2" gives keyword "give" and parameters "sword  2", with
            // inner spacing kept.
            string parameters = ExtractParameters(command, keyword);


            // An exception thrown by a handler is shown as console output instead of leaving Eval.
            try
            {
                output = commands[keyword].method(parameters);
            }
            catch (Exception e)
            {
                output = EXCEPTION_STRING + e.Message;
            }

            if (instance.newlineAfterCommandOutput)
            {
                output += "\n";
            }

            return Print(output);
        }

        public static void resetHistoryPosition()
        {
            commandHistoryPosition = -1;
        }

        #region prevh & nexth
        /// <summary>
        /// Steps backward with wraparound. With history [a, b, c] and position -1, calls return c
        /// (position 3), b, a, and then c again, because position 0 wraps to the count.
        /// </summary>
        public static string GetPreviousHistory()
        {
            if (isCommandHistoryEmpty)
            {
                return string.Empty;
            }

            if (commandHistoryPosition < 0)
            {
                commandHistoryPosition = commandHistoryCount;
            }
            else
            {
                --commandHistoryPosition;

                if (commandHistoryPosition < 1)
                {
                    commandHistoryPosition = commandHistoryCount;
                }
            }

            return commandHistory[commandHistoryPosition - 1];
        }

        /// <summary>
        /// Steps forward with wraparound. From position -1 it starts at the oldest entry, and
        /// moving past the last entry returns to position 1.
        /// </summary>
        public static string GetNextHistory()
        {
            if (isCommandHistoryEmpty)
            {
                return string.Empty;
            }

            if (commandHistoryPosition < 0)
            {
                commandHistoryPosition = 1;
            }
            else
            {
                ++commandHistoryPosition;

                if (commandHistoryPosition > commandHistoryCount)
                {
                    commandHistoryPosition = 1;
                }
            }

            return commandHistory[commandHistoryPosition - 1];
        }
        #endregion

        public static void AddHistory(string cmd)
        {
            if (string.IsNullOrEmpty(cmd))
            {
                return;
            }


            // Only an immediate repeat of the last entry is skipped; an earlier identical command
            // is still added again.
            if (isCommandHistoryEmpty || commandHistory[commandHistoryCount - 1] != cmd)
            {
                commandHistory.Add(cmd);
            }

            // Any new entry ends browsing, so the next arrow press starts again from an end of the
            // list.
            resetHistoryPosition();
        }

        public static void LoadHistory()
        {
            // A missing key yields the empty default, and the current history is left as it is.
            string jsonstr = PlayerPrefs.GetString(commandHistoryPrefsKey, string.Empty);

            if (string.IsNullOrEmpty(jsonstr))
            {
                return;
            }

            List<string> tmp = null;
            try
            {
                tmp = JsonConvert.DeserializeObject<List<string>>(jsonstr);
            }
            catch (JsonSerializationException e)
            {
                Log.Warn("history deserialize error: {0}", e.Message);
                return ;
            }

            commandHistory.Clear();

            commandHistory.AddRange(tmp);
        }

        public static void SaveHistory()
        {
            // Keeps only the newest entries; with 25 entries and a limit of 20, the first 5 are
            // removed from memory as well as from the stored copy.
            if (commandHistoryCount > instance.commandHistoryLimit)
            {
                commandHistory.RemoveRange(0, commandHistoryCount - instance.commandHistoryLimit);
            }

            string jsonstr = string.Empty;
            try
            {
                jsonstr = JsonConvert.SerializeObject(commandHistory);
            }
            catch (JsonSerializationException e)
            {
                Log.Warn("history serialize error: {0}", e.Message);
                return;
            }

            PlayerPrefs.SetString(commandHistoryPrefsKey, jsonstr);
        }

        static string ExtractParameters(string command, string root)
        {
            // Skips the keyword and the one character after it; when the command is no longer than
            // the keyword, the parameters are empty.
            string parameters = command.Length > root.Length ? command.Substring(root.Length + 1, command.Length - (root.Length + 1)) : string.Empty;

            return parameters.Trim();
        }

        /// <summary>
        /// Wraps text in bracket color markup, e.g. Color("DEBUG ", "29FF57") gives "[29FF57]DEBUG
        /// [-]".
        /// </summary>
        public static string Color(string text, string colorCode)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[");
            sb.Append(colorCode);
            sb.Append("]");
            sb.Append(text);
            sb.Append("[-]");
            return sb.ToString();
        }

        static string Color2Hex(Color32 color)
        {
            // Alpha is ignored; Color32(41, 255, 87, 0) becomes "29FF57".
            string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
            return hex;
        }

        static string SendOutputToListeners(string output)
        {
            if (OnOutput != null)
            {
                OnOutput(output);
            }
            return output;
        }

        #region print interface

        /// <summary>
        /// A null text returns empty without notifying listeners; otherwise the text is passed on
        /// and also returned, which lets Eval return what it printed.
        /// </summary>
        public static string Print(string text)
        {
            if (text == null)
            {
                return string.Empty;
            }
            if (instance.allowEmptyOutput && text == string.Empty)
            {
                return string.Empty;
            }

            SendOutputToListeners(text);
            return text;
        }

        public static string print(string text)
        {
            return Print(text);
        }


        /// <summary>
        /// Assigning rather than adding leaves only this delegate subscribed.
        /// </summary>
        public static void TitanConsolRegisterLogCallback(RegisterLogDelegate delegateFun)
        {
            regLogDelegate = delegateFun;

        }
        #endregion


    }
}
