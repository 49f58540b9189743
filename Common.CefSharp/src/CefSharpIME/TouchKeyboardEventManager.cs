using System;
using System.Runtime.InteropServices;
using CommonLibrary.CefSharp.CefSharpIME.InputPaneRcw;

namespace CommonLibrary.CefSharp.CefSharpIME
{
    /// <summary>
    /// 某个窗口的 Windows 触摸键盘面板（InputPane），用完释放
    /// </summary>
    public class TouchKeyboardEventManager : IDisposable
    {
        private readonly IntPtr _hwnd;
        private IInputPane2 _inputPane;

        public TouchKeyboardEventManager(IntPtr hwnd)
        {
            _hwnd = hwnd;
        }

        /// <summary>
        /// 窗口的输入面板，首次调用时取得
        /// </summary>
        public IInputPane2 GetInputPane()
        {
            return _inputPane ?? (_inputPane = InputPaneInterop.GetForWindow(_hwnd));
        }

        public void Dispose()
        {
            if (_inputPane != null)
            {
                Marshal.ReleaseComObject(_inputPane);
                _inputPane = null;
            }
        }
    }
}
