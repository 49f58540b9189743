/*
 * Converts the contents of a WPF RichTextBox into a list of IM message elements, and inserts
 * pictures and emoticons into the box. ReadMyRichbox stores the font style in the shared static
 * field, then ParserFirstRichtextData walks the blocks in order. It gathers consecutive text in
 * one StringBuilder and flushes it as a single text element whenever a picture or other element
 * must follow, so the element order matches the document order. Emoticons inserted by InsertFace
 * are ImageExtendControls of type 0 and are read back as bracketed tip text. Pictures inserted by
 * InsertImage are type 1 and become image elements pointing at the original file. The Get...Decode
 * methods each build one element, and the Check methods test message length, picture count and
 * file attachments before sending.
 */
using Common.CommonLibrary.Extensions;
using Common.CustomControls;
using Common.CustomControls.WPFGif;
using Common.IM.TIMEntity.Message;
using Common.IM.TIMEntity.Message.Elem;
using Common.IM.TIMEnum;
using Common.Log;
using IMControl.Helper;
using IMControl.MsgElems;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using IMControl.MsgElems.Emoticon;
using MicroLecturer.Model;

namespace MicroLecturer.ViewModel.Helper
{
	/// <summary>
	/// 对输入框中的对象的编码与译码
	/// </summary>
	public class InputRichboxEncoderHelper
    {/// <summary>
     /// 复制格式
     /// 复制富文本格式时需设置，否则发送时会找不到Richbox中对象源地址
     /// </summary>
	    public const string CopyFormat = "MessengerCopy";

        /// <summary>
        /// Matches an http, https, ftp or file URL whose last character cannot be one of . , ; : !
        /// or ?.
        /// </summary>
        private static string RegexUrl = "(https?|ftp|file)://[-A-Za-z0-9+&@#/%?=~_|!:,.;]+[-A-Za-z0-9+&@#/%=~_|]";

		/// <summary>
		/// Shared by every caller and set by SetFontStyle or ReadMyRichbox. GetTextDecode reads it,
		/// so each text element built afterwards carries this style until it is replaced; null
		/// leaves Styles unset.
		/// </summary>
		private static FontStyleInfo IMFontStyle = null;
		
        /// <summary>
        /// 设置要发送的字体样式
        /// </summary>
        /// <param name="fontStyle">字体样式</param>
        public static void SetFontStyle(FontStyleInfo fontStyle)
        {
            IMFontStyle = fontStyle;
        }

        #region 富文本的编码和译码

        /// <summary>
        /// 判断是否属于仅有图像的消息，发送单张图像
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private bool IsImageOnly(IEnumerable<Elem> datas, ref string filePath)
        {
            // Any list of more than one element is not a single picture.
            if (datas.Count() > 1)
            {
                return false;
            }

            Elem e = datas.First();
            bool canSendAsImage = false;
            switch (e.Type)
            {
                case TIMElemType.Image:
                    canSendAsImage = true;
                    break;
                case TIMElemType.Face:
                    // A face is resolved to its emoticon file so it can go out as a picture; for
                    // an Image element filePath is left as passed in.
                    int faceIndex = (e as FaceElem).Index;
                    filePath = GetFaceFileName(faceIndex.ToString());
                    canSendAsImage = true;
                    break;
                default:
                    canSendAsImage = false;
                    break;
            }

            return canSendAsImage;
        }
		/// <summary>
		/// 处理选择的单个列表
		/// </summary>
		/// <param name="inline"></param>
		/// <param name="builder"></param>
		/// <returns></returns>
        private static Elem ProcessSelectedInline(Inline inline, ref StringBuilder builder)
        {
            // Text and line breaks only extend the builder and return null; only pictures come
            // back as elements for the caller to place after the pending text.
            if (inline is Run run)
            {
                if (string.IsNullOrEmpty(run.Text))
                {
                    return null;
                }

                builder.Append(run.Text);
                return null;
            }
            else if (inline is LineBreak)
            {
                builder.Append("\n");
            }
            else if (inline is InlineUIContainer inlineUIContainer)
            {
                ImageExtendControl img = null;
                // A picture may be wrapped in a Border; a Border holding anything other than an
                // ImageExtendControl is ignored.
                if (inlineUIContainer.Child is Border)
                {
                    ImageExtendControl borderChild = (inlineUIContainer.Child as Border).Child as ImageExtendControl;
                    if (borderChild != null)
                    {
                        img = borderChild;
                    }
                }
                else if (inlineUIContainer.Child is ImageExtendControl extendControl)
                {
                    img = extendControl;
                }
                else if (inlineUIContainer.Child is Image image)
                {
                    // A plain WPF Image is saved to a temporary file and sent as a picture.
                    return GetImageEncoder(image);
                }

                if (img != null)
                {
                    // Type 0 marks an emoticon (set by InsertFace) and type 1 a picture (set by
                    // InsertImage). An emoticon stays inside the text as its tip in brackets, so a
                    // tip of X adds "[X]".
                    if (img.ImageExtendType == 0)
                    {
                        ImageClass imageClass = LoadFace.GetInstance().GetFace(img.FaceCode);
                        if (imageClass != null)
                        {
                            string text = $"[{imageClass.tip}]";
                            builder.Append(text);
                        }
                        else
                        {
                            // An unknown face code is only logged, and the emoticon is left out of
                            // the message.
                            ComLogHelper.WARN(img.GetType(), $"#332#表情识别失败#code={img.FaceCode}");
                        }
                    }
                    else
                    {
                        return GetImageDecode(img);
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 发送富文本处理方式
        /// </summary>
        /// <param name="targetId"></param>
        /// <param name="collection"></param>
        /// <param name="fontStyleData">指定字体设置，若为null则采用默认设置</param>
        /// <returns></returns>
        public static IEnumerable<Elem> ReadMyRichbox(string targetId, BlockCollection collection, FontStyleInfo fontStyleData)
        {
            // Kept in the shared field, so this style applies to every text element built during
            // this parse and afterwards; null clears it.
            IMFontStyle = fontStyleData;
            IEnumerable<Elem> datas = ParserFirstRichtextData(collection);

            //发送富文本后，清空
            collection.Clear();

            return datas;
        }

        /// <summary>
        /// 图像、表情、字符解析
        /// </summary>
        /// <param name="collection"></param>
        /// <returns></returns>
        private static IEnumerable<Elem> ParserFirstRichtextData(BlockCollection collection)
        {
            // An empty or null collection gives null, not an empty list; the section case below
            // replaces that with an empty sequence.
            if (collection == null || collection.Any() == false)
            {
                return null;
            }
            int blockCount = collection.Count;

            List<Elem> datas = new List<Elem>();
            Block block;
            StringBuilder builder = new StringBuilder();
            // 已读出的文字先作为一条文本元素加入，再加入其后的图片或元素
            void FlushText()
            {
                if (builder.Length > 0)
                {
                    datas.Add(GetTextDecode(builder.ToString()));
                    builder.Clear();
                }
            }

            for (int index = 0; index < blockCount; index++)
            {
                block = collection.ElementAt(index);
                if (block is Paragraph paragraph)
                {
                    // Each paragraph after the first starts on a new line, so paragraphs "a" and
                    // "b" become the text "a\nb".
                    if (index > 0)
                    {
                        builder.Append("\n");
                    }


                    // Spans are flattened first, so nested runs and containers arrive here in
                    // document order and never as a Span.
                    foreach (Inline inline in GetInlinesFromInline(paragraph))
                    {
                        if (inline is Run run)
                        {
                            builder.Append(run.Text);
                            continue;
                        }

                        // A line break appends "\n" inside the call; a returned picture ends the
                        // current text, which is flushed before it.
                        Elem elem = ProcessSelectedInline(inline, ref builder);
                        if (elem != null)
                        {
                            FlushText();
                            datas.Add(elem);
                        }
                    }
                    continue;
                }

                if (block is BlockUIContainer container)
                {
                    if (container.Child is Image image)
                    {
                        // Text read before the picture is sent ahead of it.
                        FlushText();
                        ImageElem imageEle = GetImageEncoder(image);
                        datas.Add(imageEle);
                    }
                    continue;
                }

                if (block is Section section)
                {
                    // An empty section yields null and adds nothing.
                    var subData = ParserFirstRichtextData(section.Blocks) ?? Enumerable.Empty<Elem>();
                    // A section that parsed to exactly one text element is merged into the pending
                    // text instead of becoming its own element.
                    TextElem text = subData.Count() == 1 ? subData.FirstOrDefault() as TextElem : null;
                    if (text != null)
                    {
                        // Like a paragraph's, the text of a section after the first block starts
                        // on a new line.
                        if (index > 0)
                        {
                            builder.Append("\n");
                        }
                        try
                        {
                            // Text elements hold the JSON built by GetTextDecode, so the plain
                            // string is taken back out; if parsing fails or gives null, the raw
                            // content is appended instead.
                            TextElemContent content = text.Content.JsonDeserializeObject<TextElemContent>();
                            if (content != null)
                            {
                                builder.Append(content.Content);
                            }
                            else
                            {
                                builder.Append(text.Content);
                            }
                        }
                        catch (Exception)
                        {
                            builder.Append(text.Content);
                        }
                    }
                    else
                    {
                        // Text read before the section is sent ahead of its elements.
                        FlushText();
                        // A section with several elements, or with a non-text one, is added after
                        // the pending text.
                        datas.AddRange(subData);
                    }
                }
            }

            // Text left after the last block becomes the final element; "hi", a picture and "bye"
            // give text, image, text.
            string residue = builder.ToString();
            if (!string.IsNullOrEmpty(residue))
            {
                datas.Add(GetTextDecode(residue));
            }

            return datas;
        }

		/// <summary>
		/// 插入立即进行截图
		/// </summary>
		/// <param name="richTextBox"></param>
		/// <param name="source"></param>
        public static void InsertCutImage(RichTextBox richTextBox, BitmapSource source)
        {

            // The screenshot is written as a uniquely named jpg in the temp folder, and
            // InsertImage places its thumbnail in the same folder.
            string dir = Path.GetTempPath();
            string filePath = $"{dir}tordenex_{Guid.NewGuid().ToString()}.jpg";
            ImageConvert.SaveImageToFile(source, filePath);

            InsertImage(richTextBox, filePath, Path.GetTempPath());
        }
        /// <summary>
        /// Saves the image's source to a new temp jpg so the element can point at a file and give
        /// its size in bytes.
        /// </summary>
        private static ImageElem GetImageEncoder(Image imgui)
        {
			string dir = Path.GetTempPath();
			string filePath = $"{dir}tordenex_{Guid.NewGuid().ToString()}.jpg";
			ImageConvert.SaveImageToFile(imgui.Source, filePath);
            FileInfo file = new FileInfo(filePath);
            return new ImageElem
            {
                OrigPath = filePath,
                Level = TIMImageLevel.Orig,
                OrigPicSize = file.Length
            };
        }
        /// <summary>
        /// 拆分组
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        private static IEnumerable<Inline> GetInlinesFromInline(Paragraph para)
        {
            // Yields the leaf inlines of every top-level inline in turn, with Spans replaced by
            // their contents.
            foreach (Inline inline in para.Inlines)
            {
                foreach (Inline subInline in GetInlinesFromInline(inline))
                {
                    yield return subInline;
                }
            }
        }

        /// <summary>
        /// 内联元素与其子类对象
        /// </summary>
        /// <param name="inline">内联元素</param>
        /// <returns>提取子对象，没有时保留原对象</returns>
        private static IEnumerable<Inline> GetInlinesFromInline(Inline inline)
        {
            // Spans recurse to any depth; a Bold holding an Italic holding a Run yields only the
            // Run.
            if (inline is Span span)
            {
                foreach (Inline spanInline in span.Inlines.SelectMany(GetInlinesFromInline))
                {
                    yield return spanInline;
                }
            }
            else
            {
                yield return inline;
            }
        }

        #region 编码和译码
        /// <summary>
        /// 获取表情编码
        /// </summary>
        /// <param name="faceCode">表情标识码，表情显示的index</param>
        /// <param name="index">表情id</param>
        /// <returns></returns>
        public static Elem GetFaceDecode(string faceCode, int index = 0)
        {
            // faceCode must be an integer string, because int.Parse throws otherwise.
            return new FaceElem
            {
                Index = int.Parse(faceCode)
            };
        }

        /// <summary>
        /// 换行
        /// </summary>
        /// <returns></returns>
        public static Elem GetNewLineDecode()
        {
            // A line break is sent as a custom element whose Data is JSON with a Text and a
            // numeric Type.
            CustomElem elem = new CustomElem();
            JObject json = new JObject();
            json.Add("Text", "LineBreak");
            json.Add("Type", (int)CustomMessageType.LineBreak);
            elem.Data = json.ToString();
            return elem;
        }

        /// <summary>
        /// 超链接编码
        /// </summary>
        /// <param name="text"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public static Elem GetHyperlinkDecode(string text, string url)
        {
            // The JSON carries the link target, its shown text and the hyperlink Type.
            CustomElem elem = new CustomElem();
            JObject json = new JObject();
            json.Add("NavigateUri", url);
            json.Add("Text", text);
            json.Add("Type", (int)CustomMessageType.Hyperlink);
            elem.Data = json.ToString();
            return elem;
        }

      

        /// <summary>
        /// 获取文本编码
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static Elem GetTextDecode(string text)
        {
            // Content holds the serialized TextElemContent rather than the bare text, which is why
            // ParserFirstRichtextData deserializes section text back.
            TextElem elem = new TextElem();
            TextElemContent content = new TextElemContent();
            content.Content = text;
            if (IMFontStyle != null)
            {
                content.Styles = IMFontStyle;
            }
            elem.Content = content.JsonSerializeObject();
            return elem;
        }

       

        /// <summary>
        /// 获取图像编码
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        public static Elem GetImageDecode(ImageExtendControl img)
        {
            // An emoticon becomes a face element; any other control becomes a picture whose
            // original path is the source file and whose thumb is the thumbnail path that
            // InsertImage set.
            if (img.ImageExtendType == 0)
            {
                return GetFaceDecode(img.FaceCode, 0);
            }

            return new ImageElem
            {
                OrigPath = img.Location,
                Level = TIMImageLevel.Orig,
                ThumbUrl = img.GifSource
            };
        }
        /// <summary>
        /// 获取文件编码
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static FileElem GetFileDecode(string filepath)
        {
            // FileInfo.Length throws FileNotFoundException if the file does not exist, so the path
            // must exist.
            FileInfo file = new FileInfo(filepath);
            FileElem elem = new FileElem();
            elem.FilePath = filepath;
            elem.FileName = file.Name;
            elem.FileSize = file.Length;
            file = null;
            return elem;
        }

        /// <summary>
		/// 获取自定义数据
		/// </summary>
		/// <param name="content">Json字符串</param>
		/// <returns></returns>
		public static Elem GetShakeDecode(string content = "")
        {
            // Builds a custom element with the given text and a fixed numeric Type; the text
            // defaults to empty.
            CustomElem elem = new CustomElem();
            JObject json = new JObject();
            json.Add("Text", content);
            json.Add("Type", 103);
            elem.Data = json.ToString();
            return elem;
        }
        #endregion
        /// <summary>
        /// 清除选中的文字
        /// </summary>
        /// <param name="rtb"></param>
        private static void ClearSection(RichTextBox rtb)
        {
            // Setting the selection text to empty deletes it, and the caret goes to that spot, so
            // the inserted object replaces the selection.
            var range = new TextRange(rtb.Selection.Start, rtb.Selection.End);
            range.Text = "";
            rtb.CaretPosition = range.End;
        }

        /// <summary>
        /// 插入图片
        /// </summary>
        public static bool InsertImageEx(RichTextBox rtb, string fileName, string savedir)
        {
            // A null box counts as success without inserting anything.
            if (rtb == null) return true;
            try
            {
                //清除选中的文本
                ClearSection(rtb);

                var imagename = $"{Guid.NewGuid().ToString("N")}{Path.GetExtension(fileName)}";
                // InsertImage returns null for a missing file without throwing, so that case still
                // reports true.
                InsertImage(rtb, fileName, savedir);
                return true;
            }
            catch (Exception)
            {
                // Only exceptions that escape, such as from clearing the selection, give false;
                // InsertImage catches its own errors.
                return false;

            }

        }

        /// <summary>
        /// 插入图片并创建缩略图
        /// </summary>
        /// <param name="rtb"></param>
        /// <param name="fileName"></param>
        /// <param name="saveDirectory"></param>
        private static string InsertImage(RichTextBox rtb, string fileName, string saveDirectory)
        {
            //验证图片是否可访问
            if (!File.Exists(fileName))
            {
                // A missing source file inserts nothing and returns null.
                return null;
            }
            string retfile = null;
            try
            {
                //创建缩略图
                ImageExtendControl image = new ImageExtendControl()
                {
                    Stretch = System.Windows.Media.Stretch.None
                };
               
                var ext = System.IO.Path.GetExtension(fileName);
                var newid = System.Guid.NewGuid().ToString();
                image.ImageId = newid;

                //新文件名称
                var newname = Path.Combine(saveDirectory, $"{newid}_small{ext}");
                // The returned path is the thumbnail name computed here; CreateSmallImage takes it
                // by ref and may change it, and the control uses the value after the call.
                retfile = newname;
                FileIOHelper.CreateSmallImage(fileName, ref newname, saveDirectory);

                //修改为预览原始图像地址            
                image.GifSource = newname;
                image.Location = fileName;
                image.ImageExtendType = 1;

                // Creating the container with a position inserts the control at the caret; moving
                // the caret past it makes the next insertion follow it.
                InlineUIContainer container = new InlineUIContainer(image, rtb.CaretPosition);
                rtb.CaretPosition = container.ContentEnd;
            }
            catch (Exception e)
            {
                // Errors are only logged, and the caller still gets the thumbnail path if it was
                // computed before the failure.
                ComLogHelper.Error("#1217#create thumb error#", e);
            }


            return retfile;
        }

        /// <summary>
        /// 插入表情
        /// </summary>
        /// <param name="rtb"></param>
        /// <param name="faceCode"></param>
        /// <param name="facePath"></param>
        public static bool InsertFaceEx(RichTextBox rtb, string faceCode, string facePath)
        {
            if (rtb == null) return true;
            try
            {
                //清除选中的文本
                ClearSection(rtb);

                InsertFace(rtb, faceCode, facePath);
                return true;
            }
            catch (Exception)
            {

                return false;

            }
        }

        /// <summary>
        /// 插入表情
        /// </summary>
        /// <param name="rtb"></param>
        /// <param name="faceCode"></param>
        /// <param name="facePath"></param>
        private static void InsertFace(RichTextBox rtb, string faceCode, string facePath = null)
        {
            // Without a path the file is looked up by code, and an unknown code inserts nothing.
            if (string.IsNullOrEmpty(facePath))
            {
                facePath = GetFaceFileName(faceCode);
                if (string.IsNullOrEmpty(facePath))
                {
                    return;
                }
            }
            ImageExtendControl image = new ImageExtendControl();
            // Emoticons are shown at 32 by 32 and marked type 0, so that ProcessSelectedInline
            // reads them back as text.
            image.Width = 32;
            image.Height = 32;
            image.ImageExtendType = 0;
            image.FaceCode = faceCode.ToString();//表情由图片编码（faceCode）和显示的索引（index）构成
            image.Stretch = System.Windows.Media.Stretch.Uniform;
            image.GifSource = facePath;
            InlineUIContainer container = new InlineUIContainer(image, rtb.CaretPosition);
            
            rtb.CaretPosition = container.ContentEnd;
        }
      
        /// <summary>
        /// 获取表情地址
        /// </summary>
        /// <param name="faceCode"></param>
        /// <returns></returns>
        private static string GetFaceFileName(string faceCode)
        {
            // Finds the face whose Id equals the code, returning an empty string rather than null
            // when the list or entry is missing; callers test with IsNullOrEmpty.
            var list = IMControl.MsgElems.Emoticon.LoadFace.GetInstance().LoadFaceImage();
            if (list == null)
            {
                return string.Empty;
            }
            var img = list.FirstOrDefault(m => m.Id == faceCode);
            if (img == null)
            {
                return string.Empty;
            }
            return img.FacePath;
        }
        /// <summary>
        /// 发送前检查一些设置项
        /// </summary>
        /// <returns>返回Tuple中的第一个值如果为1,则意味着消息内容超长</returns>
        public static Tuple<int, string> CheckSendValidate(RichTextBox richText)
        {
            string message = "";
            TextRange textRange = new TextRange(richText.Document.ContentStart, richText.Document.ContentEnd);

            //获取富文本
            string content = textRange.Text;
            int result = 0;
            // Length counts the plain text, including line break characters, but not pictures.
            // Result is 0 when sending may go on, 1 for too long, 2 for empty and 3 for too many
            // pictures.
            if (content.Length > 2000)
            {
                message = "发送信息内容超长，请分条发送。";
                result = 1;
            }
            else if (string.IsNullOrEmpty(content) || content.Equals("\r\n\r\n"))
            {
                message = "请输入内容。";
                result = 2;
            }
            else
            {
                string xmlTxt = XamlWriter.Save(richText.Document);
                // Pictures and emoticons are counted by matching their element tag in the
                // serialized XAML. More than ten matches reject the message.
                Regex reImg = new Regex(@"\<ccc:ImageExtendControl ", RegexOptions.Multiline);
                if (reImg.Matches(xmlTxt).Count > 10)
                {
                    message = "每条消息允许添加的图片和表情不能超过10张。";
                    result = 3;
                }
            }

            return new Tuple<int, string>(result, message);
        }
        #endregion
        #region 选中字体下滑线效果

        /// <summary>
        /// 设置下划线
        /// </summary>
        /// <param name="richText"></param>
        /// <param name="underline"></param>
        public static void SetUnderline(RichTextBox richText, bool underline)
        {
            // Only runs directly inside top-level paragraphs change; runs inside spans or sections
            // keep their decoration, and errors are swallowed.
            try
            {
                foreach (Block block in richText.Document.Blocks)
                {
                    if (block is Paragraph paragraph)
                    {
                        foreach (Inline inline in paragraph.Inlines)
                        {
                            if (inline is Run run)
                            {
                                run.TextDecorations = underline ? TextDecorations.Underline : null;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// Compared against the lower-cased extension, so ".EXE" is rejected as ".exe".
        /// </summary>
        private static string[] FileUnsupport = new string[] { ".bat", ".exe", ".reg", ".lnk", ".cmd" };
        /// <summary>
        /// 100 * 1024 * 1024 = 104,857,600 bytes.
        /// </summary>
        private static long SINGLEMAXSENDFILELENGTH = 100 * 1024 * 1024;
        /// <summary>
        /// 文件格是否合法
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static Tuple<bool, string> CheckFileValid(string filePath)
        {
            // Reading Length below throws FileNotFoundException if the file is missing.
            FileInfo f = new FileInfo(filePath);
            string ext = f.Extension.ToLower();
            bool isInvalid = FileUnsupport.Contains(ext);
            bool valid = true;
            string message = "";
            // The extension test comes first, so a blocked type is reported even when it is also
            // too large.
            if (isInvalid)
            {
                valid = false;
                message = $"“{f.Name}” 发送被取消 。程序不支持的文件格式有{string.Join(",", FileUnsupport)}。";
            }
            else if (f.Length > SINGLEMAXSENDFILELENGTH)
            {
                valid = false;
                message = $"“{f.Name}” 发送被取消，文件大小已超过100M限制 。";
            }

            // A valid file returns true with an empty message.
            return new Tuple<bool, string>(valid, message);
        }
    }
}
