using System;
using System.Runtime.InteropServices;

namespace CommonLibrary.CefSharp.CefSharpIME.InputPaneRcw
{
    /// <summary>
    /// Windows.UI.ViewManagement.IInputPane2：显示、隐藏触摸键盘
    /// </summary>
    [ComImport, Guid("8A6B3F26-7090-4793-944C-C3F2CDE26276"), InterfaceType(ComInterfaceType.InterfaceIsIInspectable)]
    public interface IInputPane2
    {
        [return: MarshalAs(UnmanagedType.U1)]
        bool TryShow();

        [return: MarshalAs(UnmanagedType.U1)]
        bool TryHide();
    }

    /// <summary>
    /// IInputPaneInterop：按桌面窗口句柄取其 InputPane
    /// </summary>
    [ComImport, Guid("75CF2C57-9195-4931-8332-F0B409E916AF"), InterfaceType(ComInterfaceType.InterfaceIsIInspectable)]
    internal interface IInputPaneInterop
    {
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetForWindow(IntPtr appWindow, [In] ref Guid riid);
    }

    internal static class InputPaneInterop
    {
        [DllImport("combase.dll", PreserveSig = false)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        private static extern object RoGetActivationFactory([MarshalAs(UnmanagedType.HString)] string activatableClassId, [In] ref Guid iid);

        /// <summary>
        /// 经 InputPane 的激活工厂取该窗口的 IInputPane2
        /// </summary>
        public static IInputPane2 GetForWindow(IntPtr hwnd)
        {
            var interopId = typeof(IInputPaneInterop).GUID;
            var interop = (IInputPaneInterop)RoGetActivationFactory("Windows.UI.ViewManagement.InputPane", ref interopId);
            var paneId = typeof(IInputPane2).GUID;
            return (IInputPane2)interop.GetForWindow(hwnd, ref paneId);
        }
    }
}
