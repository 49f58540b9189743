/*
 * Switches a loading view and a load-error view as the browser's main address loads. Load start
 * shows the loading view, load end hides both views, and a load error shows the error view.
 * _isLoadError keeps the error view up through the load end that follows an error. A refresh
 * button, when given, reloads the browser.
 */
using CefSharp;
using CefSharp.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace CommonLibrary.CefSharp.Handler
{
    public class CefWpfLoadHandler : ILoadHandler
    {
        private readonly ChromiumWebBrowser _browser;
        private readonly FrameworkElement _loadElement;
        private readonly FrameworkElement _loadErrorElement;
        private readonly Button _btnRefresh;
        /// <summary>
        /// Set by OnLoadError, cleared at each frame load start and read by OnFrameLoadEnd.
        /// </summary>
        private bool _isLoadError;

        public CefWpfLoadHandler(ChromiumWebBrowser browser, FrameworkElement loadElement, FrameworkElement loadErrorElement, Button btnRefresh)
        {
            _browser = browser;
            _loadElement = loadElement;
            _loadErrorElement = loadErrorElement;
            _btnRefresh = btnRefresh;
            // Begins in the loading state until load events arrive.
            loadErrorElement.Visibility = Visibility.Collapsed;
            loadElement.Visibility = Visibility.Visible;
            if (btnRefresh != null)
            {
                btnRefresh.Click += BtnRefreshOnClick;
            }

        }

        private void BtnRefreshOnClick(object sender, RoutedEventArgs e)
        {
            _browser.Reload();
        }


        public void OnLoadingStateChange(IWebBrowser chromiumWebBrowser, LoadingStateChangedEventArgs loadingStateChangedArgs)
        {

        }

        public void OnFrameLoadStart(IWebBrowser chromiumWebBrowser, FrameLoadStartEventArgs frameLoadStartArgs)
        {
            // Cleared before the address check, so a load start of any frame clears an earlier
            // error.
            _isLoadError = false;
            // CEF calls these methods off the UI thread. Invoke runs the view changes and the
            // Address read on the dispatcher and waits for them to finish.
            _browser.Dispatcher.Invoke(() =>
            {
                // Only the URL equal to Address counts, so loads of other URLs leave the views
                // unchanged.
                if (frameLoadStartArgs.Url != _browser.Address)
                {
                    return;
                }
                _loadErrorElement.Visibility = Visibility.Collapsed;
                _loadElement.Visibility = Visibility.Visible;
            });
        }

        public void OnFrameLoadEnd(IWebBrowser chromiumWebBrowser, FrameLoadEndEventArgs frameLoadEndArgs)
        {
            _browser.Dispatcher.Invoke(() =>
            {
                if (frameLoadEndArgs.Url != _browser.Address)
                {
                    return;
                }
                // When OnLoadError has run for Address, the later load end finds the flag set and
                // leaves the error view shown.
                if (_isLoadError)
                {
                    return;
                }
                _loadErrorElement.Visibility = Visibility.Collapsed;
                _loadElement.Visibility = Visibility.Collapsed;
            });
        }

        public void OnLoadError(IWebBrowser chromiumWebBrowser, LoadErrorEventArgs loadErrorArgs)
        {
            _browser.Dispatcher.Invoke(() =>
            {
                // FailedUrl is compared, so errors for other URLs leave the views alone.
                if (loadErrorArgs.FailedUrl != _browser.Address)
                {
                    return;
                }
                _isLoadError = true;
                _loadErrorElement.Visibility = Visibility.Visible;
                _loadElement.Visibility = Visibility.Collapsed;
            });
        }
    }
}
