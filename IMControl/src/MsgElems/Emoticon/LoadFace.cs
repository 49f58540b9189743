/*
 * Keeps the emoticon list that chat input and display look up by id or tip. GetInstance creates a
 * single shared instance whose constructor reads the list from Elfinface.xml through
 * FaceXmlStream, an embedded resource by default, and caches it in _FaceList. Faces from that
 * resource carry pack resource URIs, while GetFaceImage reads another XML file from disk and
 * builds file paths under the Faces folder without touching the cache. Other helpers load a
 * picture from a path as a WPF BitmapImage or a System.Drawing image, and SymbolFace pairs an
 * input code with its face.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Windows;

using System.Drawing; 
using System.Windows.Media; 
using System.Windows.Controls;     

namespace IMControl.MsgElems.Emoticon
{
    /// <summary>
    /// 加载表情  目前只加载声音图片,保存图片路径，动画图片不再内存中保存，等需要显示时 直接输出根据路径输出图片
    /// </summary>
    public class LoadFace
    {
        private static LoadFace Thisobj;
        /// <summary>
        /// Application base directory; GetFaceImage builds its face paths from it.
        /// </summary>
        private string RootPath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        private string qqXmlPath = Path.Combine(System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "Faces\\qqface\\Elfinface.xml");
        private List<ImageClass> _FaceList = new List<ImageClass>();
        /// <summary>
        /// 加载动画图片
        /// </summary>       
        public LoadFace()
        {
            // The list is loaded only while no shared instance exists; an instance built after
            // GetInstance has run keeps an empty list until LoadFaceImage is called.
            if (Thisobj == null)
            {
                this.LoadFaceImage();
            }
        }
        /// <summary>
        /// 释放内存资源
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        ///  获取表情对象
        /// </summary>
        /// <returns></returns>
        public static LoadFace GetInstance()
        {
            // There is no locking, so two threads calling this at once may each create an
            // instance.
            if (Thisobj == null)
                Thisobj = new LoadFace();
            return Thisobj;
        }
        /// <summary>
        /// 表情表 Elfinface.xml 的来源，默认取程序集资源
        /// </summary>
        internal static Func<Stream> FaceXmlStream = () =>
            System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/IMControl;Component/Themes/Images/faces/Elfinface.xml")).Stream;
        /// <summary>
        /// 读取Default
        /// </summary>
        /// <returns></returns>
        private static List<ImageClass> ReadDefaultXML()
        {
            //获取XML文件
            XmlTextReader r = new XmlTextReader(FaceXmlStream());  //读入xml数据

            // Every element whose name starts with "Emoticon" is examined, so a container such as
            // Emoticons is skipped only because it has no non-empty id.
            List<ImageClass> list = new List<ImageClass>();      //表情列表
            while (r.Read())  //开始读入xml
            {
                if (r.NodeType == XmlNodeType.Element && r.Name.StartsWith("Emoticon"))
                {
                    if (!string.IsNullOrEmpty(r.GetAttribute("id")))
                    {
                        ImageClass imageclass = new ImageClass();
                        imageclass.tip = r.GetAttribute("tip");
                        imageclass.frame = r.GetAttribute("frame");
                        //获取默认图片
                        string baseurI = "pack://application:,,,/IMControl;Component/Themes/Images/faces/";
                        // FacePath becomes a pack resource URI such as the base plus "1.gif", not
                        // a file path.
                        var uri = baseurI + imageclass.frame;
                        imageclass.FacePath = uri;
                        imageclass.Id = r.GetAttribute("id");
                        imageclass.shortcut = r.GetAttribute("shortcut");
                        // Faces from the default table all get Type 0.
                        imageclass.Type = 0;  //根据数据填充
                        list.Add(imageclass);
                    }
                }
            }
            r.Close();
            return list;
        }

        // 获取xml文件 加载表情
        public List<ImageClass> GetFaceImage(int type, string _xmlPath, string dirName)
        {
            try
            {
                // A missing attribute on any Emoticon element, or a missing or invalid file,
                // throws and ends in the catch, which returns an empty list and drops faces
                // already read.
                var query = from emoticon in XDocument.Load(_xmlPath).Descendants("Emoticons").Elements("Emoticon") select emoticon;
                List<ImageClass> imagelist = new List<ImageClass>();
                foreach (var element in query)
                {
                    ImageClass imagec = new ImageClass();
                    imagec.tip = element.Attribute("tip").Value;
                    // The path is application base, Faces, dirName, frame, for example
                    // <base>\Faces\qq\1.gif.
                    string faceFile = Path.Combine(RootPath, "Faces", dirName, element.Attribute("frame").Value);
                    imagec.FacePath = faceFile;
                    imagec.Id = element.Attribute("id").Value;
                    imagec.frame = element.Attribute("frame").Value;
                    imagec.shortcut = element.Attribute("shortcut").Value;
                    imagec.Type = type;  //根据数据填充
                    imagelist.Add(imagec);
                }
                return imagelist;
            }
            catch (Exception)
            {
                return new List<ImageClass>();
            }
        }

        // 加载动画图片，显示图片
        public List<ImageClass> LoadFaceImage()
        {
            // A non-empty cache is returned as it is; an empty result makes the next call read the
            // XML again.
            if (_FaceList.Any())
            {
                return _FaceList;
            }

            List<ImageClass> list = LoadFace.ReadDefaultXML();
            _FaceList = list;

            return list;
        }
        /// <summary>
        /// 通过ID 获取表情
        /// </summary>
        /// <param name="id">表情文件ID</param>
        /// <returns>表情类</returns>
        public ImageClass GetFace(String id)
        {
            if (_FaceList == null)
                return null;
            // Ids are compared exactly; with duplicate ids the first face in file order wins, and
            // an unknown id gives null.
            return _FaceList.FirstOrDefault(c => c.Id == id);
        }

        /// <summary>
        /// 通过tip获取表情
        /// </summary>
        /// <param name="id">表情tip</param>
        /// <returns>表情类</returns>
        public ImageClass GetFaceByTip(string tip)
        {
            if (_FaceList == null)
                return null;
            return _FaceList.FirstOrDefault(c => c.tip == tip);
        }

        /// <summary>
        /// 生成BitmapImage 图片类型
        /// </summary>
        /// <param name="path">图片的存放路径</param>
        /// <returns>BitmapImage类型</returns>
        public BitmapImage GetImageByPath(string path)
        {
            if (File.Exists(path))
            {
                // The whole file is read into memory and closed before the image is built, so the
                // image does not hold the file open; a missing file gives null.
                BinaryReader br = new BinaryReader(File.Open(path, FileMode.Open));
                FileInfo finfo = new FileInfo(path);
                byte[] bytes = br.ReadBytes((int)finfo.Length);
                br.Close();

                BitmapImage image = new BitmapImage();
                image.BeginInit();
                MemoryStream mstream = new MemoryStream(bytes);
                image.StreamSource = mstream;
                image.EndInit();
                return image;
            }
            return null;
        }

        public System.Drawing.Image GetDrawingImageByPath(string path)
        {
            System.Drawing.Image sourceImg = null;

            try
            {
                if (File.Exists(path))
                {
                    // The caller owns the returned image and is responsible for disposing it.
                    sourceImg = System.Drawing.Image.FromFile(path);

                    return sourceImg;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                // If FromFile throws, sourceImg is still null, so any failure returns null.
                return sourceImg;
            }
        }
    }
    /// <summary>
    /// 文本表情，创建可编辑文本框输入表情使用
    /// </summary>
    public class SymbolFace : ImageExpender
    {
        /// <summary>
        /// 表情所对应的代码
        /// </summary>
        public String Code { get; set; }
        /// <summary>
        /// 表情类
        /// </summary>
        public ImageClass Face { get; set; }
    }
}
