using System.Collections.Generic;
using System.Windows;

namespace Common.CommonLibrary.FunctionControl
{
    /// <summary>
    /// 功能窗口管理类，退出程序时关闭全部功能窗口
    /// </summary>
    public class FunctionEntityManager
    {
        private readonly List<WindowFunctionEntity> _entities = new List<WindowFunctionEntity>();

        /// <summary>
        /// 添加功能窗口
        /// </summary>
        public void Add(WindowFunctionEntity entity)
        {
            _entities.Add(entity);
        }

        /// <summary>
        /// 关闭全部功能窗口
        /// </summary>
        public void CloseAll()
        {
            foreach (var entity in _entities)
            {
                entity.Window?.Close();
            }
            _entities.Clear();
        }
    }

    /// <summary>
    /// 以窗口打开的功能
    /// </summary>
    public class WindowFunctionEntity
    {
        /// <summary>
        /// 功能窗口
        /// </summary>
        public Window Window { get; set; }
    }

    /// <summary>
    /// IM 连接管理类（程序只注册它）
    /// </summary>
    public class IMConnectEntityManager
    {
    }
}
