/*
 * Carries parameters for opening a window; each subclass names its target window through
 * WindowName, and the base returns null.
 */
using MicroLecturer.Model.Enums;

namespace MicroLecturer.Model.Base
{
    /// <summary>
    /// 打开窗体时传递的信息
    /// </summary>
    public abstract class MWindowParam
    {
        public virtual string WindowName {
            get { return null; }
        }
    }

    public class OpenLiveViewParam : MWindowParam
    {

        public override string WindowName
        {
            get
            {
                // The window name is the enum member's text, so this returns "LIVE_MSG".
                return ConvHeaderType.LIVE_MSG.ToString();
            }
        }
        public bool IsLive { get; set; }
        public string LiveId { get; set; }
        public string TrainId { get; set; }
    }
}
