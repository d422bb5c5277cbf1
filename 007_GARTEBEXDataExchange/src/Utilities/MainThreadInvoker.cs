/*
 * Keeps one process-wide MainThreadInvoker bound to a Windows Forms form and uses that form to
 * marshal delegates onto its UI thread. CreateInstance must run before Instance is read, otherwise
 * Instance throws SingletonNotInitializedException. DeleteInstance clears the instance so a later
 * CreateInstance can bind a new form. After AppIsExiting, both invoke methods drop actions.
 */
using System;
using System.Linq;


namespace GARTEBEX.DataExchange.Utilities
{
    /// <summary>
    /// The child exception type that is thrown when attempting to interact with the singleton object.
    /// </summary>
    public class SingletonNotInitializedException : Exception { }


    /// <summary>
    /// Provides a simplified way to invoke a method or function on the main thread.
    /// </summary>
    public class MainThreadInvoker
    {
        private static MainThreadInvoker _instance;
        private System.Windows.Forms.Form _mainForm;
        private bool _appIsExiting;


        private MainThreadInvoker()
        {
        }


        private MainThreadInvoker(System.Windows.Forms.Form mainForm)
        {
            _mainForm = mainForm;
        }


        /// <summary>
        /// Reference to the singleton object instance
        /// </summary>
        public static MainThreadInvoker Instance
        {
            get
            {
                if (_instance == null)
                    throw new SingletonNotInitializedException();

                return _instance;
            }
        }


        /// <summary>
        /// Creates a new instance of the singleton object.
        /// </summary>
        /// <param name="mainForm"></param>
        public static void CreateInstance(System.Windows.Forms.Form mainForm)
        {
            // A second call keeps the first form and ignores the new one.
            if (_instance != null)
                return;

            _instance = new MainThreadInvoker(mainForm);
        }


        /// <summary>
        /// Deletes the singleton instance.
        /// </summary>
        public static void DeleteInstance()
        {
            if (_instance != null)
                _instance = null;
        }


        // PUBLIC METHODS --------------------------------/


        /// <summary>
        /// Invokes an action on the main thread asynchronously.
        /// </summary>
        /// <param name="action"></param>
        public void BeginInvokeOnMainThread(Action action)
        {
            if (_appIsExiting)
                return;

            // Called from the form's own thread, the action runs immediately and synchronously
            // instead of being queued.
            if (_mainForm.InvokeRequired)
                _mainForm.BeginInvoke(action);
            else
                action();
        }

        /// <summary>
        /// Invokes an action on the main thread synchronously.
        /// </summary>
        /// <param name="action"></param>
        public void InvokeOnMainThread(Action action)
        {
            if (_appIsExiting)
                return;

            // Invoke blocks the calling thread until the UI thread has run the action.
            if (_mainForm.InvokeRequired)
                _mainForm.Invoke(action);
            else
                action();
        }


        /// <summary>
        /// Tells the invoker that the app is exiting, no more actions will be invoked from this point.
        /// </summary>
        public void AppIsExiting()
        {
            // The flag is never reset on this instance; only DeleteInstance followed by
            // CreateInstance gives a fresh one.
            _appIsExiting = true;
        }
    }
}
