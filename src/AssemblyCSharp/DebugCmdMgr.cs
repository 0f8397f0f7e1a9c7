/*
 * Keeps a table of named console commands and runs them from typed input lines.
 * RegisterCommandCallback stores each handler under its lower-cased name, and EvalInputString
 * splits a line on spaces, lower-cases the arguments and calls the matching handler. The
 * constructor registers only "help".
 */
using System;
using System.Collections;
using UnityEngine;

namespace AssemblyCSharp
{
    class DebugCmdMgr
    {
        /// <summary>
        /// Handlers receive only the words after the command name, already lower-cased.
        /// </summary>
        public delegate void DebugCommand(params string[] args);

        #region Constructors
        public DebugCmdMgr()
        {
            RegisterCommandCallback("help", new DebugCommand(CMDHelp));
        }
        #endregion

        #region Public Methods

        public void RegisterCommandCallback(string commandString, DebugCommand commandCallback)
        {
            // Hashtable.Add throws ArgumentException when a name is registered twice, including
            // names that differ only by case.
            _cmdTable.Add(commandString.ToLower(), new DebugCommand(commandCallback));
        }

        public void EvalInputString(string inputString)
        {
            // Each single space separates words, so two spaces in a row give an empty argument.
            // For example, "Help A b" runs "help" with ["a","b"].
            string[] commandAndArgs = inputString.Split(new char[] { ' ' });
            string[] args = new string[commandAndArgs.Length - 1];
            for (int i = 0; i < args.Length; i++)
                args[i] = commandAndArgs[i + 1].ToLower();

            // The name is lower-cased to match the keys stored by RegisterCommandCallback.
            if (_cmdTable.ContainsKey(commandAndArgs[0].ToLower()))
            {
                // Only recognised input is echoed to the console, as typed, before the handler
                // runs.
                DebugConsole.Instance.Log(inputString, DebugConsole.MessageType.Command);

                ((DebugCommand)_cmdTable[commandAndArgs[0].ToLower()])(args);
            }
            else
            {
                DebugConsole.Instance.Log("***Unknown Command***", DebugConsole.MessageType.Asserts);
            }
        }

        #endregion

        #region Debug Commands

        public void CMDHelp(params string[] args)
        {
            DebugConsole.Instance.Log("showCollid: 显示碰撞", DebugConsole.MessageType.Log);
        }
        public void CMDOpenAll(params string[] args)
        {
            DebugConsole.Instance.IsOpenAll = !DebugConsole.Instance.IsOpenAll;
        }
        //GM
        public void GMCMDAddMonster(params string[] args)
        {
        }
        public void GMPmdTest(params string[] args)
        {
        }
        #endregion

        #region Private Instance Member Vars

        /// <summary>
        /// Maps each lower-cased command name to its DebugCommand handler.
        /// </summary>
        private Hashtable _cmdTable = new Hashtable();

        #endregion
    }
}
