using System;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Documents which components drive the marked member.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    internal sealed class ManagedByAttribute : Attribute
    {
        public ManagedByAttribute(params string[] managers)
        {
            Managers = managers;
        }

        public string[] Managers { get; }
    }
}
