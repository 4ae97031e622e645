using System;

namespace BriviNex.BaseLib.Annotations
{
    /// <summary>
    /// Marks a class that can be created and edited in a visual designer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DesignableAttribute : Attribute
    {
        public DesignableAttribute() : this(true)
        {
        }

        public DesignableAttribute(bool designable)
        {
            Designable = designable;
        }

        public bool Designable { get; }
    }
}
