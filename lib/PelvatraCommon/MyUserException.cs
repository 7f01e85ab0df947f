using System;

namespace PelvatraCommon
{
    /// <summary>
    /// An error meant for the user: its message is shown as it is, without a stack trace.
    /// </summary>
    [Serializable]
    public class MyUserException : Exception
    {
        public MyUserException()
        {
        }

        public MyUserException(string message) : base(message)
        {
        }

        public MyUserException(string format, params object[] args) : base(args == null || args.Length == 0 ? format : string.Format(format, args))
        {
        }

        // The runtime rebuilds the exception with this when it leaves a plug-in's application domain.
        protected MyUserException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
