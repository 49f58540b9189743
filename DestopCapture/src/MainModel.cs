namespace DestopCapture
{
    /// <summary>
    /// 截图控件共用的数据模型，KeyboardTextBox 以它为 DataContext
    /// </summary>
    public class MainModel
    {
        public static MainModel Current { get; } = new MainModel();
    }
}
