namespace MicroLecturerLive.Models.Live
{
    public enum UserItemType
    {
        /// <summary>
        /// Implicit values are 0 to 2, with Speaker as the default.
        /// </summary>
        Speaker,//发言中的人
        User,//在位置的人
        Other//空白位置的人
    }
}
