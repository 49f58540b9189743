/*
 * Shows or hides the Windows touch keyboard when the page asks for text input. Start subscribes to
 * the browser only on Windows 8.1 or later. When the browser initializes, a
 * TouchKeyboardEventManager is built from its window handle, and each virtual-keyboard request
 * asks that manager's input pane to show or hide.
 */
using CefSharp;
using CefSharp.Wpf;
using CommonLibrary.CefSharp.CefSharpIME;
using CommonLibrary.CefSharp.CefSharpIME.InputPaneRcw;
using System;
using System.Windows;

namespace CommonLibrary.CefSharp.Handler
{


    public class CefVirtualKeyboardHelper
    {
        private readonly ChromiumWebBrowser _browser;

        private TouchKeyboardEventManager _touchKeyboardEventManager;

        public CefVirtualKeyboardHelper(ChromiumWebBrowser browser)
        {
            _browser = browser;
        }

        public void Start()
        {
            // Below major version 10, only 6.3 and later minors of 6 pass, so 6.1 and 6.2 fail.
            // Major 10 and above always pass.
            var isWindows81OrLater = Environment.OSVersion.Version.Major < 10
                                ? Environment.OSVersion.Version is { } v && v.Major == 6 && v.Minor > 2
                                : true;

            if (!isWindows81OrLater)
            {
                return;
            }

            // Start needs to run before the browser initializes, or the event that creates the
            // manager is missed.
            _browser.IsBrowserInitializedChanged += BrowserIsBrowserInitializedChanged;
            _browser.VirtualKeyboardRequested += BrowserOnVirtualKeyboardRequested;
        }

        private void BrowserIsBrowserInitializedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // True builds the manager for the new host window. False disposes it.
            if ((bool)e.NewValue)
            {
                var host = _browser.GetBrowserHost();
                _touchKeyboardEventManager = new TouchKeyboardEventManager(host.GetWindowHandle());
            }
            else
            {
                _touchKeyboardEventManager?.Dispose();
            }
        }

        private void BrowserOnVirtualKeyboardRequested(object sender, VirtualKeyboardRequestedEventArgs e)
        {
            // Uses the manager created when the browser initialized.
            IInputPane2 pane = _touchKeyboardEventManager.GetInputPane();
            // Mode None means the focused element takes no text, so the keyboard is hidden. Any
            // other mode shows it.
            if (e.TextInputMode == global::CefSharp.Enums.TextInputMode.None)
            {
                pane.TryHide();
            }
            else
            {
                pane.TryShow();
            }
        }
    }
}
