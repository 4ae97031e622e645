using System;

namespace BriviNex.BaseLib.Testing
{
    /// <summary>
    /// Names the tester type (assembly-qualified) that the unit-test library runs over the marked class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, Inherited = false)]
    public sealed class TesterAttribute : Attribute
    {
        public TesterAttribute(string testerTypeName)
        {
            TesterTypeName = testerTypeName;
        }

        public string TesterTypeName { get; }
    }
}
