/*
 * Renders one chat message as a WPF flow-document Section. The constructor sorts the message:
 * displayable types get a header paragraph (name and time) and a content paragraph filled element
 * by element, and other types become one centered gray line. Inside text, bracketed tags are
 * swapped for emoticon images found through LoadFace, and custom elements carry JSON that becomes
 * a line break or a link. showItem tracks the last visual added, which GetAllImages and Dispose
 * use. A mouse press selects this section and clears the selection on every sibling decoder in the
 * same FlowDocument.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

using Common.CommonLibrary;
using Common.CommonLibrary.Utils;
using Common.CommonLibrary.Extensions;
using IMControl.Model;
using IMControl.MsgElems.Emoticon;
using Common.Log;
using Common.IM.TIMEntity.Message.Elem;
using Common.IM.TIMEnum;
using Common.IM.TIMEntity.Message;
using System.Collections.Generic;
using Common.IM.TIMEntity;
using Common.CustomControls;
using Newtonsoft.Json.Linq;
using MicroLecturer.Model;

namespace IMControl.MsgElems
{
    /// <summary>
    ///     消息体UI
    /// </summary>
    public class RichTextboxDecoder : Section, IDisposable
    {
        private static uint HeaderFontSize = 12;
        private static string NowDateStr = null;

        /// <summary>
        /// Message being shown; the content handlers read it, and Dispose sets it to null.
        /// </summary>
        private IMMessageModel timMessage;
        //显示的消息体
        private object showItem;
        //消息是否被选中
        private bool isSelected;
        /// <summary>
        /// Non-greedy, so "[a]x[b]" gives two matches, "[a]" and "[b]", not one spanning both; "[]"
        /// also matches and yields an empty tip.
        /// </summary>
        private const string faceRegex = @"\[.*?\]";

        /// <summary>
        /// Builds no blocks and leaves the message null, so MessageModel returns null.
        /// </summary>
        public RichTextboxDecoder()
        {
        }

        public RichTextboxDecoder(IMMessageModel messageModel, Brush headerNameBrush, Brush contentBrush)
        {
            timMessage = messageModel;

            // Taken anew by each instance, so a date change is seen. Headers strip this prefix from
            // their timestamps.
            NowDateStr = DateTime.Now.ToString("yyyy-MM-dd");
            
            // Hooked to MouseDown, which is raised for any mouse button, so selection is not
            // limited to the left button.
            this.MouseDown += OnMouseLeftButtonDown;
            InitStyle();
            // A failure partway through is logged and the section keeps whatever blocks and
            // inlines were added before it, so a bad element cuts off the ones after it.
            try
            {
                // Types numbered below the notice type are treated as displayable content; all
                // others are shown as system text.
                if (timMessage.MsgType < (int)IMMessageType.MSG_TYPE_NOTICE)//可显示类型消息
                    DecodeMessageUI(headerNameBrush, contentBrush);
                else//系统消息
                    ApendSysMesg(timMessage.IMMessage);
            }
            catch (Exception ex)
            {
                ComLogHelper.Error(this.GetType(), "#74#Show msg item error#", ex);
            }
        }

        public IMMessageModel MessageModel
        {
            get { return timMessage; }
        }

        /// <summary>
        /// The border is 1 wide but has no brush until Selected sets one, so it stays invisible
        /// until then.
        /// </summary>
        private void InitStyle()
        {
            this.BorderThickness = new Thickness(1);
            this.Padding = new Thickness(6, 2, 6, 0);
            this.Margin = new Thickness(0, 2, 1, 1);
        }

        internal List<ImageExtendControl> GetAllImages()
        {
            List<ImageExtendControl> listImg = new List<ImageExtendControl>();
            // Returns at most one item, and only if the last visual added is an
            // ImageExtendControl or a picture element holding one.
            ImageExtendControl img = (showItem as ImageElemControl)?.ImageControlUI ?? showItem as ImageExtendControl;
            if (img != null)
            {
                listImg.Add(img);
            }
            return listImg;
        }

        /// <summary>
        /// Only the first element is looked at: plain text is shown as is, a group report only when
        /// user-defined, and anything else adds no block.
        /// </summary>
        private void ApendSysMesg(Message mesg)
        {
            string sysmsg = null;
            var elem = mesg.Elems.FirstOrDefault();
            if (elem is TextElem tmsg)
            {
                sysmsg = tmsg.Content;
            }
            else if (elem is GroupReportElem greport)
            {
                if (greport.ReportType == TIMGroupReportType.UserDefine)
                    sysmsg = greport.UserData;
            }

            if (sysmsg == null)
                return;

            AppendSysText(sysmsg);
        }

        // 选中该消息或反选
        public void Selected(bool sel)
        {
            // Repeating the current state does nothing, so a second select does not rebuild the
            // brushes.
            if (isSelected == sel)
                return;
            isSelected = sel;
            if (sel)
            {
                // Background and border share one blue and differ only in alpha, 0x33 for the fill
                // against 0x7F for the outline.
                Brush background = new SolidColorBrush(Color.FromArgb(0x33, 0x5B, 0xBB, 0xFD));
                this.BorderBrush = new SolidColorBrush(Color.FromArgb(0x7F, 0x5B, 0xBB, 0xFD));
                this.Background = background;
            }
            else
            {
                this.BorderBrush = null;
                this.Background = null;
            }
        }

        /// <summary>
        /// Shows the nickname when a sender profile exists and otherwise the raw sender value. A
        /// timestamp from today loses its date prefix and keeps only the time, while other days
        /// keep the full string.
        /// </summary>
        private Paragraph AddHeaderInfo(Brush headerNameBrush)
        {
            Paragraph headrgh = new Paragraph();

            string nickname = timMessage.IMMessage.Sender;
            if (timMessage.IMMessage.SenderProfile != null)
            {
                nickname = timMessage.IMMessage.SenderProfile.NickName;
            }

            Span spanheader = new Span();
            spanheader.FontSize = HeaderFontSize;
            string sdt = DateTimeUtil.TimeStampToString(timMessage.IMMessage.ServerTime);
            if (sdt.StartsWith(NowDateStr))
            {
                sdt = sdt.Replace(NowDateStr, "");
                sdt = sdt.Trim();
            }
            spanheader.Foreground = headerNameBrush;
            spanheader.Inlines.Add(new Run(nickname));
            spanheader.Inlines.Add(new Run(" " + sdt));
            headrgh.Inlines.Add(spanheader);
            return headrgh;
        }

        /// <summary>
        /// The header goes in first and the content paragraph second, and elements are appended to
        /// the content paragraph in message order. Element types without a case add nothing.
        /// </summary>
        private void DecodeMessageUI(Brush headerNameBrush, Brush contentBrush)
        {
            Paragraph headrgh = AddHeaderInfo(headerNameBrush);
            this.Blocks.Add(headrgh);
            Paragraph content = CreateContentParagraph();
            this.Blocks.Add(content);

            this.TextAlignment = TextAlignment.Left;
            foreach (Common.IM.TIMEntity.Message.Elem.Elem item in timMessage.IMMessage.Elems)
            {
                switch (item.Type)
                {
                    case TIMElemType.Text: //文本消息
                        AppendText(content.Inlines, item, contentBrush);
                        break;
                    case TIMElemType.Custom: //自定义消息
                        // Inside the foreach, continue skips to the next element.
                        CustomElem cm = item as CustomElem;
                        if (cm == null)
                            continue;
                        // Data must be a JSON object with an integer Type; bad JSON throws here
                        // and is caught by the constructor, ending the loop.
                        JObject cmobj = JObject.Parse(cm.Data);
                        int cmtype = cmobj.GetValue("Type").Value<int>();
                        if (cmtype == (int)CustomMessageType.LineBreak)//消息\n换行
                        {
                            content.Inlines.Add(new LineBreak());
                        }
                        else if (cmtype == (int)CustomMessageType.Hyperlink)//消息url
                        {
                            // The same string is both the target and the visible link text; new
                            // Uri throws if it is not absolute.
                            string txt = cmobj.GetValue("NavigateUri").ToString();
                            Hyperlink link = new Hyperlink();
                            link.NavigateUri = new Uri(txt);
                            link.Inlines.Add(new Run(txt));
                            // Only absolute http or https targets are started with Process.Start;
                            // any other scheme is ignored on click.
                            link.RequestNavigate += (sender, e) =>
                            {
                                Uri target = e.Uri;
                                if (target != null && target.IsAbsoluteUri
                                    && (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps))
                                {
                                    System.Diagnostics.Process.Start(target.AbsoluteUri);
                                }
                            };
                            content.Inlines.Add(link);
                        }
                        break;
                    case TIMElemType.Face: //表情
                        AppendFace(content.Inlines, item);
                        break;
                    case TIMElemType.Image: //图片
                        AppendImage(content.Inlines, item);
                        break;
                    case TIMElemType.File: //文件
                        AppendFile(content.Inlines, item);
                        break;
                }
            }
        }

        /// <summary>
        /// Static, so other code can build a paragraph with the same spacing as message content.
        /// </summary>
        public static Paragraph CreateContentParagraph()
        {
            return new Paragraph()
            {
                Padding = new Thickness(0),
                LineHeight = 20,
                Margin = new Thickness(12, 2, 5, 0)
            };
        }

        public static Figure CreateFigure(Paragraph paragraph)
        {
            Figure figure = new Figure();
            return figure;
        }
        
        /// <summary>
        /// With style info, the colour string goes through ColorConverter (for example "#FF0000" or
        /// a named colour) and font size, italic and bold are set on the span. Underline is set on
        /// the run. Without style info, only the default brush is applied.
        /// </summary>
        private void SetContentStyle(InlineCollection parent, string strcontent, FontStyleInfo styleinfo,ref Brush contentDeaultColor)
        {
            Span spnTxt = new Span();
            Run txt = new Run(strcontent);
            if (styleinfo != null)
            {
                spnTxt.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(styleinfo.Foreground));
                spnTxt.FontSize = styleinfo.FontSize;
                spnTxt.FontStyle = styleinfo.IsItalic ? FontStyles.Italic : FontStyles.Normal;
                spnTxt.FontWeight = styleinfo.IsBold ? FontWeights.Bold : FontWeights.Normal;
                txt.TextDecorations = styleinfo.IsUnderline ? TextDecorations.Underline : null;
            }
            else
            {
                spnTxt.Foreground = contentDeaultColor;
            }

            spnTxt.Inlines.Add(txt);
            parent.Add(spnTxt);
        }

        /// <summary>
        /// Splits the text around bracket tags, alternating styled text runs with emoticons so the
        /// original order is kept. Text without any tag becomes one styled run.
        /// </summary>
        private void AppendText(InlineCollection parent, TextElemContent elemContent, Brush contentDeaultColor)
        {
            Regex rg = new Regex(faceRegex);
            string content = elemContent.Content;
         
            MatchCollection matches = rg.Matches(content);
            if (matches == null || matches.Count < 1)
            {
                SetContentStyle(parent, content, elemContent.Styles, ref contentDeaultColor);
                return;
            }
            int nStart = 0;
            string strFace;
            string textAfter = null;
            foreach (Match m in matches)
            {
                // textBefore is the text between the previous match and this one. textAfter is
                // recomputed on every match, so after the loop it holds only the text after the
                // last tag. For "hi[smile]yo": textBefore "hi", tip "smile", textAfter "yo", nStart 9.
                string textBefore = content.Substring(nStart, m.Index - nStart);
                textAfter = content.Substring(m.Index + m.Value.Length);
                if (textBefore.Length > 0)
                {
                    SetContentStyle(parent, textBefore, elemContent.Styles, ref contentDeaultColor);
                }
                // Drops the brackets: "[ok]" has length 4, so Substring(1, 2) gives "ok".
                strFace = m.Value.Substring(1, m.Length - 2);
                AppendFace(parent, strFace);
                nStart = m.Index + m.Value.Length;
            }

            // textAfter is set only once a match was seen. An empty tail adds nothing.
            if (textAfter != null && textAfter.Length > 0)
            {
                SetContentStyle(parent, textAfter, elemContent.Styles, ref contentDeaultColor);
            }
        }

        /// <summary>
        /// Centers the whole section, not just this paragraph, and adds the text in gray as its own
        /// block.
        /// </summary>
        public void AppendSysText(string content)
        {
            this.TextAlignment = TextAlignment.Center;
            Span spnTxt = new Span();
            spnTxt.Foreground = new SolidColorBrush(Colors.Gray);
            spnTxt.Inlines.Add(new Run(content));
            Paragraph back = new Paragraph();
            back.Inlines.Add(spnTxt);
            this.Blocks.Add(back);
        }

        /// <summary>
        /// The element's content is expected to be JSON for a TextElemContent. Text that fails to
        /// parse is shown raw, with no default brush, so it takes the inherited colour.
        /// </summary>
        private void AppendText(InlineCollection parent, Elem item,Brush contentDeaultColor)
        {
            TextElem ctd = item as TextElem;
            if (ctd != null)
            {
                try
                {
                    TextElemContent textContent = ctd.Content.JsonDeserializeObject<TextElemContent>();

                    AppendText(parent, textContent, contentDeaultColor);
                }
                catch (Exception)//兼容以前文本格式
                {
                    Span spnTxt = new Span();
                    Run txt = new Run(ctd.Content);
                    spnTxt.Inlines.Add(txt);
                    parent.Add(spnTxt);
                }
            }
        }

        //表情
        public void AppendFace(InlineCollection p, Elem item)
        {
            string idx = "";
            FaceElem ctdFace = item as FaceElem;
            if (ctdFace != null)
            {
                idx = ctdFace.Index.ToString();
            }

            ImageClass instance = LoadFace.GetInstance().GetFace(idx);
            if (instance == null)//不存在
            {
                p.Add(new Run("表情" + idx));
                return;
            }

            // Face images are fixed at 40 by 40 and stretched uniformly, so their aspect ratio is
            // kept.
            ImageExtendControl faceImage = new ImageExtendControl();
            faceImage.ImageExtendType = 0;
            faceImage.FaceCode = idx;
            faceImage.Stretch = Stretch.Uniform;
            faceImage.GifSource = instance.FacePath;
            faceImage.Width = 40;
            faceImage.Height = 40;
            p.Add(faceImage);
            showItem = faceImage;
        }

        /// <summary>
        /// An unknown tip is put back in brackets, so the text reads as it was typed; a known one
        /// is shown with its Id as the face code.
        /// </summary>
        public void AppendFace(InlineCollection p,string facetip)
        {
            string idx = "";
            ImageClass instance = LoadFace.GetInstance().GetFaceByTip(facetip);
            if (instance == null)//不存在
            {
                p.Add(new Run("["+ facetip+"]"));
                return;
            }
            idx = instance.Id;

            ImageExtendControl faceImage = new ImageExtendControl();
            faceImage.ImageExtendType = 0;
            faceImage.FaceCode = idx;
            faceImage.Stretch = Stretch.Uniform;
            faceImage.GifSource = instance.FacePath;
            faceImage.Width = 40;
            faceImage.Height = 40;
            p.Add(faceImage);
            showItem = faceImage;
        }
        
        //图片
        private void AppendImage(InlineCollection inlines, Elem item)
        {
            ImageElem cti = item as ImageElem;
            if (cti != null)
            {
                ImageElemControl ucImg = new ImageElemControl();
                if (cti.ThumbPicWidth < 1)
                {
                    try
                    {
                        System.Drawing.Size origSize=new System.Drawing.Size(40,40);
                        if(!string.IsNullOrEmpty(cti.OrigPath))
                        {
                            using (System.IO.FileStream fs = new System.IO.FileStream(cti.OrigPath, FileMode.Open, FileAccess.Read))
                            using (System.Drawing.Image img = System.Drawing.Image.FromStream(fs))
                            {
                                origSize.Width = img.Width;
                                origSize.Height = img.Height;
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(cti.OrigPicWidth))
                            {
                                origSize.Width = int.Parse(cti.OrigPicWidth);
                                origSize.Height = int.Parse(cti.OrigPicHeight);
                            }
                        }
                        
                        System.Drawing.Size defSize = new System.Drawing.Size(200, 150);
                        System.Drawing.Rectangle newSize = ImageConverter.CalculateNewImageSize(ref origSize, ref defSize, false);

                        ucImg.Width = newSize.Width;
                        ucImg.Height = newSize.Height;
                    }
                    catch (Exception)
                    {
                        ucImg.Width = 200;
                        ucImg.Height = 150;
                    }
                }
                else
                {
                    ucImg.Width =cti.ThumbPicWidth;
                    ucImg.Height = cti.ThumbPicHeight;
                }
                try
                {
                    // The as cast gives null when the file model is not image info, and a missing
                    // file is only logged, so the control is still added.
                    ucImg.Source = timMessage.FileInfoModel as IMImageInfoModel;
                }
                catch(FileNotFoundException fnotfoundex)
                {
                    ComLogHelper.Error("#504#", fnotfoundex);
                }
                showItem = ucImg;
                inlines.Add(ucImg);
                // A double click hands the whole message to the open-images action when one is
                // set. Every left press is marked handled, so it does not reach the bubbling mouse
                // handlers such as this section's selection handler.
                ucImg.PreviewMouseLeftButtonDown += (sender, args) =>
                {
                    if (args.ClickCount == 2 && timMessage.OpenImagesAction != null)
                        timMessage.OpenImagesAction(timMessage);
                    args.Handled = true;
                };
            }
        }

        //文件
        private void AppendFile(InlineCollection inlines, Elem item)
        {
            FileItems.FileElemUI fui = new FileItems.FileElemUI();
            showItem = fui;
            fui.SetMessage(ref timMessage);
            inlines.Add(fui);
        }

        /// <summary>
        /// Only messages sent by the current user count as revocable.
        /// </summary>
        public bool GetCanRevoke()
        {
            return timMessage.IMMessage.IsFromSelf;
        }

        /// <summary>
        /// Does nothing outside a FlowDocument or when already selected. Otherwise it deselects
        /// every other decoder among the document's blocks, records this section in the document's
        /// Tag for other code to read, and then selects it.
        /// </summary>
        private void OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs mouseButtonEventArgs)
        {
            FlowDocument parent = this.Parent as FlowDocument;
            if (parent == null)
                return;
            if (isSelected)
                return;
            foreach (Block block in parent.Blocks)
            {
                if (!Equals(block, this))
                {
                    RichTextboxDecoder decoder = block as RichTextboxDecoder;
                    decoder?.Selected(false);
                }
            }

            parent.Tag = this;
            Selected(true);
        }

        /// <summary>
        /// Disposes only the last tracked visual when it is disposable. It then clears both
        /// references, so MessageModel returns null afterwards.
        /// </summary>
        public void Dispose()
        {
            if (showItem != null)
            {
                IDisposable disposable = showItem as IDisposable;
                disposable?.Dispose();
            }

            showItem = null;
            timMessage = null;
        }
    }
}
