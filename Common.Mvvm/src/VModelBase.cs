using GalaSoft.MvvmLight;
using System.Threading.Tasks;

namespace Common.Mvvm
{
    public partial class VModelBase : ViewModelBase
    {
        private string bubbleText;
        /// <summary>
        /// 气泡提示消息
        /// </summary>
        public string BubbleText { get => bubbleText; private set => Set(() => BubbleText, ref bubbleText, value); }

        /// <summary>
        /// Values 1 to 4 follow the list below. No range check is done, so any int is stored as
        /// given.
        /// </summary>
        private int bubbleType;
        /// <summary>
        /// 提示类型
        /// 1.Info
        /// 2.Success
        /// 3.Error
        /// 4.Tip
        /// </summary>
        public int BubbleType { get => bubbleType; private set => Set(() => BubbleType, ref bubbleType, value); }

        private int bubbleActiveTime;
        /// <summary>
        /// 气泡提示激活时间
        /// </summary>
        public int BubbleActiveTime { get => bubbleActiveTime; private set => Set(() => BubbleActiveTime, ref bubbleActiveTime, value); }

        private bool bubbleIsBusy;
        /// <summary>
        /// 气泡提示是否显示
        /// </summary>
        public bool BubbleIsBusy { get => bubbleIsBusy; private set => Set(() => BubbleIsBusy, ref bubbleIsBusy, value); }
        /// <summary>
        /// 是否激活加载中提示
        /// </summary>
        private bool isActiveLoaderTip;
        /// <summary>
        /// 是否激活加载中提示
        /// </summary>
        public bool IsActiveLoaderTip { get => isActiveLoaderTip; private set => Set(() => IsActiveLoaderTip, ref isActiveLoaderTip, value); }

        private string loadText;
        /// <summary>
        /// 加载中文字
        /// </summary>
        public string LoadText { get => loadText; private set => Set(ref loadText, value); }
    }
    public partial class VModelBase
    {
        /// <summary>
        /// Initialize and then RegisterEvent run inside this constructor, so overrides in derived
        /// classes run before the derived constructor body and before its field initializers have
        /// been assigned.
        /// </summary>
        public VModelBase()
        {
            this.Initialize();
            this.RegisterEvent();
        }
        protected virtual void Initialize()
        {
        }
        protected virtual void RegisterEvent()
        {
        }
        protected virtual void Dispose()
        {
        }
    }
    public partial class VModelBase
    {
        /// <summary>
        /// 气泡提示次数，计时任务据此只隐藏最后一次的气泡
        /// </summary>
        private int bubbleShown;
        /// <summary>
        /// 展示气泡消息
        /// </summary>
        /// <param name="text">消息内容</param>
        /// <param name="type">通知类型(1.通知 2.成功 3.失败 4.注意)</param>
        /// <param name="activeTime">显示时长</param>
        public void ShowBubble(string text, int type = 1, int activeTime = 3000)
        {
            this.BubbleText = text;
            this.BubbleType = type;
            this.BubbleActiveTime = activeTime;
            this.BubbleIsBusy = true;
            // Each call starts its own timer task; only the task of the latest bubble hides it, so
            // an earlier task waking does not hide a newer bubble.
            var shown = System.Threading.Interlocked.Increment(ref bubbleShown);
            Task.Factory.StartNew(() =>
              {
                  System.Threading.Thread.Sleep(activeTime);
                  // This runs on a thread-pool thread, so PropertyChanged is raised off the UI
                  // thread.
                  if (shown == System.Threading.Volatile.Read(ref bubbleShown))
                      this.BubbleIsBusy = false;
              });
        }
        /// <summary>
        /// 展示加载中提示
        /// </summary>
        /// <param name="loadText"></param>
        protected void ShowLoader(string loadText = "正在加载...")
        {
            this.LoadText = loadText;
            this.IsActiveLoaderTip = true;
        }
        protected void HideBubble()
        {
            this.BubbleIsBusy = false;
        }

        /// <summary>
        /// 隐藏加载中提示
        /// </summary>
        protected void HideLoader()
        {
            // This resets LoadText to the same default text as ShowLoader, so the next ShowLoader
            // call without an argument shows the standard text.
            this.LoadText = "正在加载...";
            this.IsActiveLoaderTip = false;
        }
    }
}
