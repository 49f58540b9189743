/*
 * Prepares an H5Control's browser and exposes the subclass to page script. Init installs the load,
 * request, menu, drag, keyboard and download handlers, starts the touch-keyboard helper, registers
 * this object under the script name "localJs", and then calls the subclass's Init hook. Once the
 * control is loaded, it subscribes to its window's Closed event, which disposes the browser and
 * then calls WindowCloseCompleted. Init must run first, because Reload and the close handling both
 * use the control it stores.
 */
using System;
using Autofac;
using CefSharp;
using CefSharp.Wpf;
using Common.CommonLibrary.Extensions;
using CommonLibrary.CefSharp.Controls;
using CommonLibrary.CefSharp.Handler;
using Common.ServiceLocator;
using Common.ServiceWeb;

namespace CommonLibrary.CefSharp
{
    public abstract class AbstractBoundObject
    {
	    protected H5Control h5Control;


	    public void Init(H5Control control, string url = null)
	    {
		    h5Control = control;
		    control.Browser.LoadHandler = new CefWpfLoadHandler(control.Browser, control.LoadingControl,control.LoadErrorControl,control.LoadErrorControl.BtnRefresh);
		    control.Browser.RequestHandler = AutofacLocator.Current.Resolve<IRequestHandler>();
		    control.Browser.MenuHandler = AutofacLocator.Current.Resolve<IContextMenuHandler>();
		    control.Browser.DragHandler = AutofacLocator.Current.Resolve<IDragHandler>();
		    control.Browser.KeyboardHandler = AutofacLocator.Current.Resolve<IKeyboardHandler>();
            control.Browser.WpfKeyboardHandler = new global::CefSharp.Wpf.Experimental.WpfImeKeyboardHandler(control.Browser);
		    control.Browser.DownloadHandler = new CefDownloadHandler();
		    var helper = new CefVirtualKeyboardHelper(control.Browser);
		    helper.Start();
			// isAsync is true, so script calls to this object's public methods run asynchronously
			// and return promises in the page.
			control.Browser.JavascriptObjectRepository.Register("localJs", this, true, BindingOptions.DefaultBinder);
			control.Loaded += Control_Loaded;
		    // Only a url that passes the IsNullOrEmpty check replaces the browser address.
		    if (!url.IsNullOrEmpty())
		    {
			    control.Browser.Address = url;
		    }
		    Init();
		}

	    /// <summary>
	    /// Loaded can fire again when the control is re-attached. Removing the handler before
	    /// adding it keeps a single Closed subscription.
	    /// </summary>
	    private void Control_Loaded(object sender, System.Windows.RoutedEventArgs e)
	    {
		    GetWindow().Closed -= OnClosed;
		    GetWindow().Closed += OnClosed;
	    }




	    protected virtual void Init()
	    {
		    
	    }

        public void Reload()
        {
            h5Control.Dispatcher.Invoke(() => h5Control.Browser.Reload());
        }

	    private void OnClosed(object sender, EventArgs e)
	    {
		    // The browser is disposed only after it has finished initializing.
		    if (h5Control?.Browser?.IsBrowserInitialized == true)
		    {
			    h5Control?.Browser?.Dispose();
		    }

		    WindowCloseCompleted();
	    }

	    protected virtual void WindowCloseCompleted()
	    {
		    
	    }

		protected System.Windows.Window GetWindow()
	    {
		    return System.Windows.Window.GetWindow(h5Control);
	    }


	}
}
