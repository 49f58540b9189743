/*
 * Keeps process-wide static settings: storage directories, service URLs read from appSettings when
 * the type is first used, default avatar URIs, the IM usage mode and window-state flags. It also
 * holds a name registry that maps an ID string to an INameInfo object. AddNameTarget registers or
 * replaces entries, and the GetNameTarget extension looks them up.
 */
using MicroLecturer.Model.Enums;
using System;
using System.Collections.Generic;
using System.Configuration;

namespace MicroLecturer.Model
{
    /// <summary>
    /// 本地化切换语言使用此类
    /// </summary>
    public static class CommonDataHelper
    {
        /// <summary>
        /// 用户数据存储目录
        /// </summary>
        public static string UserDataSaveDir { get; set; }
        /// <summary>
        /// 图片等文件的存储目录
        /// </summary>
        public static string ImageSaveDir { get; set; }
        /// <summary>
        /// A missing h5Url key leaves this null, and the same holds for serviceUrl below.
        /// </summary>
        public static string H5Url = ConfigurationManager.AppSettings["h5Url"];
        public static string ServiceUrl = ConfigurationManager.AppSettings["serviceUrl"];


        /// <summary>
        /// Keyed by each target's ID; a later registration whose Name is non-empty replaces the
        /// earlier object.
        /// </summary>
        private static Dictionary<string, INameInfo> nameInfoList = new Dictionary<string, INameInfo>();
        /// <summary>
        /// 添加可通过ID获取名称的对象
        /// </summary>
        public static void AddNameTarget(INameInfo target)
        {
            if (target == null)
                return;
            // ContainsKey throws ArgumentNullException when the target's ID is null.
            if (nameInfoList.ContainsKey(target.ID))
            {
                // An existing entry is kept when the newcomer's Name is null or empty, so a
                // nameless object never replaces a registered one.
                if (string.IsNullOrEmpty(target.Name))
                {
                    return;
                }
                nameInfoList[target.ID] = target;
            }
            else
            {
                nameInfoList.Add(target.ID, target);
            }
        }
        /// <summary>
        /// 根据ID获取名称对象
        /// </summary>
        public static INameInfo GetNameTarget(this string key)
        {

            // Called as an extension, for example convId.GetNameTarget(); an unknown key returns
            // null, and a null key throws from ContainsKey.
            if (nameInfoList.ContainsKey(key))
                return nameInfoList[key];
            return null;
        }
        //原来那边判断应用程序状态代码
        public static bool MainViewIsMinOrHide { get; set; }

        
        public static string UserHeaderDefaultUrl
        {
            get { return defaultUserHeader; }
        }


        public static string GroupHeaderDefaultUrl
        {
            get { return defaultGroupHeader; }
        }
        /// <summary>
        /// Pack URIs for images in the MicroLecturer.Themes assembly, exposed read-only through the
        /// two properties above.
        /// </summary>
        private static string defaultUserHeader = "pack://application:,,,/MicroLecturer.Themes;Component/Images/UserGroup/defaultUserHead.png";
        private static string defaultGroupHeader = "pack://application:,,,/MicroLecturer.Themes;Component/Images/UserGroup/UserGroupHeader.png";



        /// <summary>
        /// IM的使用方式
        /// </summary>
        public static IMUseType IMUseType {
            get;set;
        }


        /// <summary>
        /// 是否映射企业平台直播
        /// </summary>
        public static bool IsOpenLive { get; set; }

        /// <summary>
        /// Built under the roaming AppData folder, for example
        /// "C:\Users\x\AppData\Roaming\ElleTia\WJSmessenger\imset.ini".
        /// </summary>
        public static string iniFile = string.Format(@"{0}\YNSoft\WJSmessenger\{1}", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "imset.ini");
    }
}
