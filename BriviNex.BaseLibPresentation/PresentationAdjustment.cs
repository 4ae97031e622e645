using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation
{
    /// <summary>
    /// Declares, on a presentation type, the behaviours of one of its properties; also holds the registry of special
    /// adjustment objects by type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class PresentationAdjustment : Attribute
    {
        /// <summary>
        /// Declares the behaviours of the named property.
        /// </summary>
        public PresentationAdjustment([NotNull] string name, PropertyBehaviors behaviors)
        {
            Name = name;
            Behaviors = behaviors;
        }

        /// <summary>
        /// The property name.
        /// </summary>
        [NotNull]
        public string Name { get; }

        /// <summary>
        /// The behaviours of the property.
        /// </summary>
        public PropertyBehaviors Behaviors { get; }

        /// <inheritdoc />
        public override object TypeId => this;

        /// <summary>
        /// The special adjustment objects, each with the type of the values it adjusts.
        /// </summary>
        [NotNull]
        public static IEnumerable<KeyValuePair<Type, object>> SpecialAdjustments
        {
            get
            {
                lock (_specialAdjustments)
                    return _specialAdjustments.ToArray();
            }
        }

        /// <summary>
        /// Registers a special adjustment object for the values of the given type (once per type and object type).
        /// </summary>
        public static void AddSpecialAdjustment([NotNull] Type type, [NotNull] object adjustment)
        {
            lock (_specialAdjustments)
            {
                if (!_specialAdjustments.Any(pair => pair.Key == type && pair.Value.GetType() == adjustment.GetType()))
                    _specialAdjustments.Add(new KeyValuePair<Type, object>(type, adjustment));
            }
        }

        /// <summary>
        /// The property adjustments declared on the type (and its bases, when inherited).
        /// </summary>
        [NotNull]
        public static IEnumerable<PresentationAdjustment> GetAdjustments([NotNull] Type type, bool inherit)
        {
            return type.GetCustomAttributes(typeof(PresentationAdjustment), inherit).Cast<PresentationAdjustment>();
        }

        [NotNull]
        private static readonly List<KeyValuePair<Type, object>> _specialAdjustments = new List<KeyValuePair<Type, object>>();
    }
}
