/*
 * Wraps an array of GroupDetailInfo group records under a single Result property.
 */
using Common.IM.TIMEntity.Group;

namespace MicroLecturer.Model.Base
{
    public class GroupList
    {
        public GroupDetailInfo[] Result { get; set; }
    }
}
