// Stand-in for Windows PowerShell's object model (PSObject, its members, PSCredential, error
// records and exceptions), which does not run under Mono. A PSObject wraps a .NET object, whose
// public properties are its members, or is a custom object made of note properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security;

namespace System.Management.Automation
{
    public class PSObject
    {
        private readonly List<PSMemberInfo> notes;

        /// <summary>
        /// A custom object ([PSCustomObject]) with the note properties given, in their order.
        /// </summary>
        internal PSObject(IEnumerable<PSMemberInfo> noteProperties)
        {
            notes = noteProperties.ToList();
            BaseObject = this;
        }

        public PSObject(object obj)
        {
            BaseObject = obj;
        }

        public object BaseObject { get; }

        public PSMemberInfoCollection<PSMemberInfo> Members
        {
            get
            {
                if (notes != null)
                    return new PSMemberInfoCollection<PSMemberInfo>(notes);
                return new PSMemberInfoCollection<PSMemberInfo>(BaseObject.GetType()
                    .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.GetIndexParameters().Length == 0)
                    .Select(p => new PSMemberInfo(p.Name, p.GetValue(BaseObject))));
            }
        }

        public static PSObject AsPSObject(object obj)
        {
            return obj as PSObject ?? new PSObject(obj);
        }

        public override string ToString()
        {
            if (notes != null)
                return "@{" + string.Join("; ", notes.Select(n => n.Name + "=" + n.Value)) + "}";
            return BaseObject.ToString();
        }
    }

    public class PSMemberInfo
    {
        internal PSMemberInfo(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; set; }
    }

    public class PSMemberInfoCollection<T> : IEnumerable<T> where T : PSMemberInfo
    {
        private readonly List<T> members;

        internal PSMemberInfoCollection(IEnumerable<T> members)
        {
            this.members = members.ToList();
        }

        /// <summary>
        /// The member of that name (any case), or null.
        /// </summary>
        public T this[string name]
        {
            get
            {
                return members.FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return members.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return members.GetEnumerator();
        }
    }

    public sealed class PSCredential
    {
        public PSCredential(string userName, SecureString password)
        {
        }
    }

    /// <summary>
    /// An error that a command wrote; its text is the error's message.
    /// </summary>
    public class ErrorRecord
    {
        public ErrorRecord(Exception exception, string errorId, object targetObject)
        {
            Exception = exception;
            FullyQualifiedErrorId = errorId;
            TargetObject = targetObject;
        }

        public Exception Exception { get; }

        public string FullyQualifiedErrorId { get; }

        public object TargetObject { get; }

        public override string ToString()
        {
            return Exception.Message;
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message)
        {
        }

        public RuntimeException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class ParseException : RuntimeException
    {
        public ParseException(string message) : base(message)
        {
        }
    }
}
