/*
 * Adds browser shortcuts on key release: F5 reloads, Ctrl+F5 reloads while ignoring the cache, and
 * F12 opens developer tools. Both handlers return false, so keys still reach the page.
 */
using System;
using CefSharp;
using System.Windows.Forms;
using CommonLibrary.CefSharp.CefSharpIME;

namespace CommonLibrary.CefSharp.Handler
{
    class CefKeyboardHandler : IKeyboardHandler
    {
        public bool OnPreKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut)
        {
            // Only KeyUp counts, so a held key fires once. Codes not defined in Keys are skipped
            // before the cast.
            if (type == KeyType.KeyUp && Enum.IsDefined(typeof(Keys), windowsKeyCode))
            {
                var key = (Keys) windowsKeyCode;

                switch (key)
                {
                    // Modifiers must equal ControlDown exactly, so Ctrl+Shift+F5 falls through to
                    // the plain F5 reload.
                    case Keys.F5 when modifiers == CefEventFlags.ControlDown:
                        browser.Reload(true);
                        break;
                    case Keys.F5:
                        browser.Reload();
                        break;
                    case Keys.F12:
                        browser.ShowDevTools();
                        break;
                }
            }

         
            return false;
        }

        public bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            return false;
        }
    }
}
