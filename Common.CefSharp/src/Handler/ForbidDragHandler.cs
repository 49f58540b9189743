/*
 * Blocks drags that carry files into the browser and lets other drags through unchanged.
 */
using System.Collections.Generic;
using CefSharp;
using CefSharp.Enums;

namespace CommonLibrary.CefSharp.Handler
{
    class ForbidDragHandler : IDragHandler
    {
        public bool OnDragEnter(
            IWebBrowser chromiumWebBrowser, 
            IBrowser browser, 
            IDragData dragData, 
            DragOperationsMask mask)
        {
            // Returning true cancels the drag. A null FileNames counts as no files.
            if (dragData.FileNames?.Count > 0)
            {
                return true;
            }

            return false;
        }

        public void OnDraggableRegionsChanged(
            IWebBrowser chromiumWebBrowser, 
            IBrowser browser,
            IFrame frame,
            IList<DraggableRegion> regions)
        {
        }
    }
}
