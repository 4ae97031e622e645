// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design): marks whether a control is
// offered in the designer's toolbox.
using System;

namespace Microsoft.Windows.Design
{
    /// <summary>Says whether the designer's toolbox offers the class.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ToolboxBrowsableAttribute : Attribute
    {
        public ToolboxBrowsableAttribute(bool browsable)
        {
            Browsable = browsable;
        }

        /// <summary>False hides the class from the toolbox.</summary>
        public bool Browsable { get; }
    }
}
