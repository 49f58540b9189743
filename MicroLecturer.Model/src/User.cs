/*
 * Holds the logged-in user's details. Through INameInfo it reports IdOfTim as ID and UserName as
 * Name, so registering it with AddNameTarget keys the name registry by the TIM ID.
 */
namespace MicroLecturer.Model
{
    /// <summary>
    /// 登录后的用户基本信息
    /// </summary>
    public class User : INameInfo
    {
        public string IdOfPlatform { get; set; }
        public string IdOfTim { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// 性别0男，1女
        /// </summary>
        public string Gender { get; set; }
        public string HeadUrl { get; set; }
        public int UserType { get; set; }

        public string LoginName { get; set; }

        public string ID
        {
            get { return IdOfTim; }
        }

        public string Name
        {
            get { return UserName; }
        }
    }
}
