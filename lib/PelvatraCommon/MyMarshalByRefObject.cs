using System;

namespace PelvatraCommon
{
    /// <summary>
    /// An object called across an application domain boundary. It stays reachable for as long as
    /// its domain lives, however long the caller waits between calls.
    /// </summary>
    public class MyMarshalByRefObject : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
