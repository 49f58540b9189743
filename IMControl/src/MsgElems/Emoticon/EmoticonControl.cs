using System.Windows;
using System.Windows.Controls;
using Common.CustomControls;

namespace IMControl.MsgElems.Emoticon
{
    /// <summary>
    /// 表情面板：列出 LoadFace 的表情，点击一个即冒泡触发 SelectionChangedEvent（RoutedPropertyChangedEventArgs&lt;ImageClass&gt;）
    /// </summary>
    public class EmoticonControl : ListBox
    {
        public static new readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent("FaceSelectionChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<ImageClass>), typeof(EmoticonControl));

        public EmoticonControl()
        {
            ItemsSource = LoadFace.GetInstance().LoadFaceImage();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem is ImageClass face)
            {
                // 清除选中，再点同一个表情也能插入
                SelectedItem = null;
                RaiseEvent(new RoutedPropertyChangedEventArgs<ImageClass>(null, face, SelectionChangedEvent));
            }
        }
    }

    /// <summary>
    /// 可插入输入框的表情图片
    /// </summary>
    public class ImageExpender : ImageExtendControl
    {
    }
}
