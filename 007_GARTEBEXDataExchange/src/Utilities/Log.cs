/*
 * Keeps a short rolling list of formatted log lines in a BindingList that a UI can bind to. Each
 * write is formatted in the caller's thread and then passed to MainThreadInvoker's
 * BeginInvokeOnMainThread rather than added directly. The list therefore changes only inside those
 * queued calls, and it is trimmed to stay small.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;

namespace GARTEBEX.DataExchange.Utilities
{
    /// <summary>
    /// ログクラス.
    /// メインスレッド上でログ文字列の一覧に追加する。
    /// </summary>
    internal static class Log
    {
        /// <summary>
        /// 情報文を書く
        /// </summary>
        /// <param name="message">文字</param>
        public static void Info(string message)
        {
            // The thread id and time are taken when the message is logged, before it is queued, so
            // they describe the calling thread.
            AddMessage(string.Format("{0}-[{1}] {2}: {3}", "INFO", Thread.CurrentThread.ManagedThreadId, DateTime.Now, message));
        }

        /// <summary>
        /// エラーを書く
        /// </summary>
        /// <param name="message">エラー文字</param>
        public static void Error(string message)
        {
            AddMessage(string.Format("{0}-[{1}] {2}: {3}", "ERROR", Thread.CurrentThread.ManagedThreadId, DateTime.Now, message));
        }

        /// <summary>
        /// エラーを書く
        /// </summary>
        /// <param name="message">文</param>
        /// <param name="e">Exception</param>
        public static void Error(string message, Exception e)
        {
            AddMessage(string.Format("{0}-[{1}] {2}: {3}", "ERROR", Thread.CurrentThread.ManagedThreadId, DateTime.Now, message));
            // The stack trace becomes a separate entry; e must not be null.
            AddMessage(e.StackTrace);
        }

        /// <summary>
        /// デバッグを書く
        /// </summary>
        /// <param name="message">文</param>
        public static void Debug(string message)
        {
        }

        /// <summary>
        /// WEB通信時のログ
        /// </summary>
        /// <param name="message">文</param>
        public static void WebVerbose(string message)
        {
            AddMessage(message);
        }
        
        /// <summary>
        /// 文の格納
        /// </summary>
        /// <param name="message">文</param>
        public static void AddMessage(string message)
        {
            // The message is added later, when the queued call runs, not before this method
            // returns.
            MainThreadInvoker.Instance.BeginInvokeOnMainThread(() =>
            {
                AddStringLimitSize(message);

            });
        }

        /// <summary>
        /// 文の格納
        /// </summary>
        /// <param name="message">文</param>
        private static void AddStringLimitSize(string message)
        {
            // Once the list holds more than 20 entries, the oldest are removed until 10 remain.
            // For example, logging the 22nd line cuts 21 entries to 10 and then adds it, leaving
            // 11.
            if (LogStrings.Count > 20)
            {
                while (LogStrings.Count > 10)
                {
                    LogStrings.RemoveAt(0);
                }
            }
            LogStrings.Add(message);
        }
        /// <summary>ログ</summary>
        public static BindingList<string> LogStrings = new BindingList<string>();
    }
}
