using System;
using System.Reflection;
using PelvatraCommon;

namespace PririTra
{
    public class Log4NetWrapper : Log4NetWrapperBase
    {
        public override string GetProductName()
        {
            return ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute), false)).Product;
        }

        public override string GetProductVersion()
        {
            return Assembly.GetEntryAssembly().GetName().Version.ToString();
        }
    }
}
