using System;
using System.Windows;
using System.Windows.Threading;
using System.Security.Permissions;

namespace Common.Mvvm
{
    /// <summary>
    /// This class allows you to do perform given actions
    /// on the UI thread.
    /// </summary>
    public class DispatcherHelper
    {
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void DoEvents()
        {
            // The frame is pushed and then ended by a Background-priority callback, so pending
            // work at higher priorities such as input and render runs first.
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrames), frame);
            // PushFrame throws InvalidOperationException when dispatcher processing is suspended
            // or the dispatcher is shutting down, and that case is treated as having nothing to
            // pump.
            try { Dispatcher.PushFrame(frame); }
            catch (InvalidOperationException) { }
        }
        static private object ExitFrames(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;
            return null;
        }

        /// <summary>
        /// Executes an action synchronously on the application's dispatcher,
        /// if an application is running.
        /// </summary>
        /// <param name="action">The action that will be executed on the UI thread.</param>
        public static void Invoke(Action action)
        {
            // When there is no Application, for example in a non-WPF host or after shutdown, the
            // action is silently not run.
            Application.Current?.Dispatcher?.Invoke(action);
        }
        public static void InvokeAsync(Action action)
        {
            // This posts the action and returns at once. It does not wait for the action and gives
            // no way to observe it.
            Application.Current?.Dispatcher?.InvokeAsync(action);
        }
    }
}
