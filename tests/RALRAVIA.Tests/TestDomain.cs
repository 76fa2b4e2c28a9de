using System;
using System.IO;
using System.Reflection;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// net48 没有这个特性类；C# 编译器按名字识别它
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace RALRAVIA.Tests
{
    /// <summary>
    /// 测试程序集载入时的准备：xunit 在 Mono 下为测试程序集建的 AppDomain，BaseDirectory 末尾没有分隔符，
    /// 而被测代码以 BaseDirectory + "QcData\\Config\\"、BaseDirectory + "template\\..." 拼接路径，这里补上分隔符
    /// （.NET Framework 的 BaseDirectory 本来就以分隔符结尾，不做改动）
    /// </summary>
    static class TestDomain
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            if (!domain.BaseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                // Mono: 取域自身的 AppDomainSetup（SetupInformation 返回的是副本）
                PropertyInfo setup = typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance);
                ((AppDomainSetup)setup.GetValue(domain)).ApplicationBase = domain.BaseDirectory + Path.DirectorySeparatorChar;
            }
        }
    }
}
