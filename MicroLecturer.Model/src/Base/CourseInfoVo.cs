/*
 * Adapts a GroupDetailInfo group record into a selectable item with an ID and a name. The
 * constructor stores the record and copies its GroupId into ID. Init then maps GroupName to
 * CourseName and to a trimmed Name, and maps Introduction to ClassName. A null record leaves all
 * of these unset.
 */
using Common.IM.TIMEntity.Group;
using GalaSoft.MvvmLight;
using System;

namespace MicroLecturer.Model.Base
{
    /// <summary>
    /// 声网群组封装类
    /// </summary>
    public class CourseInfoVo: ViewModelBase,INameInfo
    {
        private GroupDetailInfo timGroupBaseInfo;
        private string courseName;
        private string className;
        private int type;
        private string gid = null;
        private string gname;


        public CourseInfoVo(GroupDetailInfo jsonTim)
        {
            timGroupBaseInfo = jsonTim;
            // A null record leaves ID null, and Init also returns early in that case.
            if (jsonTim != null)
                this.ID = jsonTim.GroupId;
            Init();
        }

        public GroupDetailInfo Data { get => timGroupBaseInfo; set => timGroupBaseInfo = value; }
         public string ID { get => gid; set => gid = value; }

        public string Name { get => gname; set => gname = value; }
        public bool IsSelected
        {
            get;set;
        }
        public string CourseName
        {
            get => courseName;set
            {
                courseName = value;
            }
        }
        public string ClassName
        {
            get => className; set
            {
                className = value;
            }
        }

        public int Type { get => type; set => type = value; }

        private void Init()
        {
            if (timGroupBaseInfo == null)
                return;
            courseName = timGroupBaseInfo.GroupName;
            className = timGroupBaseInfo.Introduction;
            gid = timGroupBaseInfo.GroupId;
            // Name is the trimmed group name, so " Math " becomes "Math", while CourseName keeps
            // the untrimmed text; a null GroupName leaves both null.
            gname = courseName?.Trim();
        }
    }
}
