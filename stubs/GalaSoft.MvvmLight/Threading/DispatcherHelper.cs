// Stand-in for MVVM Light's DispatcherHelper (MVVM Light is not served by any package registry).
using System;
using System.Windows;

namespace GalaSoft.MvvmLight.Threading
{
    public static class DispatcherHelper
    {
        /// <summary>Runs the action on the UI thread: at once when called there (or with no application), else queued.</summary>
        public static void CheckBeginInvokeOnUI(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else
                dispatcher.BeginInvoke(action);
        }
    }
}
