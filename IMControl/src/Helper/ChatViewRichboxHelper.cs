/*
 * Shows chat messages in a WPF RichTextBox, one RichTextboxDecoder block per message, either
 * appended at the end or inserted at the top. The constructor hooks the context menu and empties
 * the document, so it must run before any append. The single and batch append methods marshal onto
 * the box's dispatcher and share the document's block list, while ClearAll disposes and removes
 * those blocks. Dispose only unhooks the menu handler and drops the box reference, so no method
 * can run on the helper afterwards.
 */
using IMControl.MsgElems;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Common.IM.TIMEntity.Message;
using Common.Log;

namespace IMControl.Helper
{
    public class ChatViewRichboxHelper : IDisposable
    {
        protected RichTextBox _viewMessgeBox;

        /// <summary>
        /// Name and body brushes handed to every decoder block; the constructor fills them with
        /// fixed colours when the caller passes null.
        /// </summary>
        private readonly Brush headerNameBrush, contentBrush;

        public ChatViewRichboxHelper(RichTextBox viewbox, Brush headername, Brush content)
        {
            this._viewMessgeBox = viewbox;
            InitViewRichbox();

            headerNameBrush = headername ?? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2C95F9"));
            contentBrush = content ?? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000"));
        }
        private void InitViewRichbox()
        {
            // The menu is not set here but rebuilt on each opening, so every right click gets
            // fresh menu items.
            this._viewMessgeBox.ContextMenuOpening += ViewMessgeBoxOnContextMenuOpening;
            this._viewMessgeBox.Document.Blocks.Clear();
        }
        private void ViewMessgeBoxOnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            this._viewMessgeBox.ContextMenu = ViewMessgeBoxRightButtonMenu();
        }
        protected ContextMenu ViewMessgeBoxRightButtonMenu()
        {
            ContextMenu menu = new System.Windows.Controls.ContextMenu();

            MenuItem itemCopy = new MenuItem();
            itemCopy.Header = "复制";
            // The Copy command is routed to the focused RichTextBox, so it copies the current
            // selection with no handler of its own.
            itemCopy.Command = ApplicationCommands.Copy;
            menu.Items.Add(itemCopy);

            MenuItem itemCleanup = new MenuItem();
            itemCleanup.Header = "清屏";
            // The clear item empties the whole view through ClearAll, the same path as the public
            // method.
            itemCleanup.Click += this.ClearViewMessgeBox;
            menu.Items.Add(itemCleanup);

            return menu;
        }

        private Boolean GetCanRevoke()
        {
            // The revoke state lives on the document's Tag; any other Tag value, or null, means
            // nothing can be revoked.
            var rtdoc = _viewMessgeBox.Document.Tag as RichTextboxDecoder;
            if (rtdoc == null) return false;
            return rtdoc.GetCanRevoke();
        }

        private void RevokeMessage(object sender, RoutedEventArgs e)
        {
            var rtdoc = this._viewMessgeBox.Document.Tag as RichTextboxDecoder;
        }

        public void ClearAll()
        {
            // Clearing the Tag first makes GetCanRevoke return false once the view is emptied.
            this._viewMessgeBox.Document.Tag = null;

            foreach (var block in _viewMessgeBox.Document.Blocks)
            {
                // Only blocks that implement IDisposable are disposed; the rest are just removed
                // by the Clear below.
                var disposeObj = block as IDisposable;
                if (disposeObj != null) disposeObj.Dispose();
            }
            this._viewMessgeBox.Document.Blocks.Clear();
        }
        private void ClearViewMessgeBox(object sender, RoutedEventArgs e)
        {
            this.ClearAll();
        }

        /// <summary>
        /// There is no dispatcher call here, so this must run on the UI thread; the batch method
        /// calls it from inside its own dispatcher callback.
        /// </summary>
        public void AppendTempMsg(string content)
        {
            var tmpblock = new RichTextboxDecoder();
            tmpblock.AppendSysText(content);
            this._viewMessgeBox.Document.Blocks.Add(tmpblock);
            _viewMessgeBox.ScrollToEnd();
        }

        public Boolean AppendOneChatMessage(IMMessageModel onemsg, bool add = true)
        {
            Boolean ok = false;
            // Invoke is synchronous, so ok has been set by the time the method returns. With add
            // false the block goes before the current first block and the view does not scroll;
            // with add true it is appended and scrolled into view.
            _viewMessgeBox.Dispatcher.Invoke(() =>
            {
                try
                {
                    var initblock = new RichTextboxDecoder(onemsg, headerNameBrush, contentBrush);
                    if (!add)
                    {
                        var currblock = _viewMessgeBox.Document.Blocks.FirstBlock;
                        if (currblock != null)
                            _viewMessgeBox.Document.Blocks.InsertBefore(currblock, initblock);
                        else
                            _viewMessgeBox.Document.Blocks.Add(initblock);
                    }
                    else
                    {
                        _viewMessgeBox.Document.Blocks.Add(initblock);
                        _viewMessgeBox.ScrollToEnd();
                    }
                    // ok is set before the GIF monitor is attached, so an exception thrown there
                    // is logged but the method still returns true.
                    ok = true;
                    //Add GIF Image loader
                    MicroLecturer.ViewModel.Helper.RichtextboxGifImageHelper.AddMonitor(_viewMessgeBox, initblock);
                }
                catch (Exception ex)
                {
                    ComLogHelper.Error(GetType(), "#163#ViewUI Show Error##msg=" + onemsg.IMMessage, ex);
                }
            }, DispatcherPriority.Normal);


            return ok;
        }

        

        public async System.Threading.Tasks.Task<Boolean> AppendMulitChatMessage(IEnumerable<IMMessageModel> msglst, Boolean add, long historyseq = 0)
        {
            Boolean ok = false;
            // Invoke returns the batch's task at its first await; awaiting it returns only once
            // every message is added.
            await this._viewMessgeBox.Dispatcher.Invoke(async () =>
            {
                // The input is read once into a list, so a lazy sequence is enumerated only once.
                var onemsglst = msglst.ToList();
                foreach (var onemsg in onemsglst)
                {
                    try
                    {
                        var initblock = new RichTextboxDecoder(onemsg, headerNameBrush, contentBrush);
                        // With add false each message goes before the current first block, so the
                        // input [a, b, c] ends up at the top as c, b, a.
                        if (!add)
                        {
                            var currblock = this._viewMessgeBox.Document.Blocks.FirstBlock;
                            if (currblock != null)
                                _viewMessgeBox.Document.Blocks.InsertBefore(currblock, initblock);
                            else
                                _viewMessgeBox.Document.Blocks.Add(initblock);
                        }
                        else
                        {
                            _viewMessgeBox.Document.Blocks.Add(initblock);

                            // The divider follows the appended message whose Seq equals
                            // historyseq; the default 0 never adds a divider, and the divider is
                            // not written in prepend mode.
                            if (historyseq != 0 && historyseq == onemsg.IMMessage.Seq)
                            {
                                AppendTempMsg("---以上是历史消息---");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ComLogHelper.Error(GetType(), "#163#ViewUI Show Error##msg=" + onemsg.IMMessage, ex);
                    }
                    // The pause yields the dispatcher between messages so the UI keeps responding;
                    // a batch of 50 messages takes at least about one second.
                    await System.Threading.Tasks.Task.Delay(20);
                }
                // ok becomes true once the loop ends, even if some messages failed and were only
                // logged.
                ok = true;
                // In append mode the view scrolls once, after the whole batch.
                if (add) _viewMessgeBox.ScrollToEnd();
            });
            return ok;
        }

        public void Dispose()
        {
            // Only the box reference and its menu handler are released. Blocks are not disposed
            // here, so use ClearAll for that.
            this._viewMessgeBox.ContextMenuOpening -= ViewMessgeBoxOnContextMenuOpening;
            this._viewMessgeBox = null;
        }
    }
}
