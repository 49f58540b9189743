#if !NETCORE3

namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// 用于使用net core3.0+的C#语法而又保证是net46的项目
    /// 不需要开启语法时，添加 <CopyLocalLockFileAssemblies>true</CopyLocalLockFileAssemblies>
    /// netcore3.0的库 把这页代码删了
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Reserved to be used by the compiler for tracking metadata.
    /// This class should not be used by developers in source code.
    /// netcore3.0的库 把这页代码删了
    /// </summary>
    internal sealed class IsReadOnlyAttribute : Attribute
    {
    }
}
#endif
