using System.Collections.Generic;
using System.Globalization;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.SharedData
{
    /// <summary>
    /// The history stacks of the input boxes, shared by all pages and runs: kept with the program's
    /// settings under a key, or per job (under RegistryMgr.JobName) when job-dependent.
    /// </summary>
    public static class InputStack
    {
        /// <summary>How many values a stack keeps.</summary>
        public const int StackSize = 10;

        /// <summary>The values kept under the key, the newest first.</summary>
        public static List<string> Read(string key, bool jobDepend)
        {
            List<string> stack = new List<string>();
            for (int i = 0; i < StackSize; i++)
            {
                string text = RegistryMgr.GetString(SubKey(key, jobDepend), i.ToString(CultureInfo.InvariantCulture), null);
                if (text == null) break;
                stack.Add(text);
            }
            return stack;
        }

        /// <summary>Puts the value first in the stack kept under the key (no duplicates, at most StackSize) and keeps it; the stack as kept.</summary>
        public static List<string> Push(string key, bool jobDepend, string value)
        {
            List<string> stack = Read(key, jobDepend);
            stack.Remove(value);
            stack.Insert(0, value);
            if (stack.Count > StackSize) stack.RemoveRange(StackSize, stack.Count - StackSize);
            for (int i = 0; i < stack.Count; i++)
            {
                RegistryMgr.SetString(SubKey(key, jobDepend), i.ToString(CultureInfo.InvariantCulture), stack[i]);
            }
            return stack;
        }

        private static string SubKey(string key, bool jobDepend)
        {
            return (jobDepend && !string.IsNullOrEmpty(RegistryMgr.JobName)) ? "Job\\" + RegistryMgr.JobName + "\\" + key : key;
        }
    }
}
