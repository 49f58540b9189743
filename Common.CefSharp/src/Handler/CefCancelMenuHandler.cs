/*
 * Suppresses the page's right-click menu by emptying every menu CEF builds, while leaving command
 * handling and menu display to CEF's defaults.
 */
using CefSharp;

namespace CommonLibrary.CefSharp.Handler
{
    class CefCancelMenuHandler : IContextMenuHandler
    {
        void IContextMenuHandler.OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
            // With every item removed, CEF has no context menu to show.
            model.Clear();
        }

        bool IContextMenuHandler.OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            // False leaves any command to default handling. With the menu emptied, no command is
            // expected.
            return false;
        }

        void IContextMenuHandler.OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame)
        {
        }

        bool IContextMenuHandler.RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
        {
            // False lets CEF run its own menu, which is now empty.
            return false;
        }
    }
}
