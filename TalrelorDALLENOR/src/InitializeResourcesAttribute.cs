using System;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Marks the class of a plug-in assembly whose static Initialize(Assembly) the console calls
    /// to load the assembly's strings before it builds any of its forms.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class InitializeResourcesAttribute : Attribute
    {
    }
}
