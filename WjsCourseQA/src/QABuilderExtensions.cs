using Autofac;

namespace WjsCourseQA
{
    /// <summary>
    /// 课程问答模块的 IOC 注册
    /// </summary>
    public static class QABuilderExtensions
    {
        /// <summary>
        /// 注册问答模块的类型。问答模块的代码不在本仓库中，所以这里没有可注册的类型。
        /// </summary>
        public static ContainerBuilder RegisterQAType(this ContainerBuilder builder)
        {
            return builder;
        }
    }
}
