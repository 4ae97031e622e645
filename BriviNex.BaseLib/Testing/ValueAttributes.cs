using System;

namespace BriviNex.BaseLib.Testing
{
    /// <summary>
    /// Declares a value that the marked property must accept.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public sealed class ValidValueAttribute : Attribute
    {
        public ValidValueAttribute(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    /// <summary>
    /// Declares a value whose setting must throw an exception of the given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public sealed class InvalidValueAttribute : Attribute
    {
        public InvalidValueAttribute(object value, Type exceptionType)
        {
            Value = value;
            ExceptionType = exceptionType;
        }

        public object Value { get; }

        public Type ExceptionType { get; }
    }
}
