using UnityEngine;

namespace AssemblyCSharp
{
    /// <summary>
    /// 调试控制台：DebugCmdMgr的输出经由Debug打印
    /// </summary>
    class DebugConsole : Singleton<DebugConsole>
    {
        public enum MessageType
        {
            Log,
            Command,
            Asserts
        }

        public bool IsOpenAll;

        public void Log(string message, MessageType type)
        {
            Debug.Log("[" + type + "] " + message);
        }
    }
}
