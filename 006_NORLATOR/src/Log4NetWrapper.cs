using System;
using System.Reflection;
using PelvatraCommon;

namespace NORLATOR
{
    class Log4NetWrapper : Log4NetWrapperBase
    {
        public override string GetProductName()
        {
            return GlobalVariables.ProductName;
        }

        public override string GetProductVersion()
        {
            return GlobalVariables.ProductVersion;
        }
    }
}
