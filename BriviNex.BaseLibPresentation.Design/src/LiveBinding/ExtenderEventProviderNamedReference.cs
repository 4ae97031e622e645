using System;
using System.ComponentModel;
using System.Linq;
using BriviNex.BaseLib.ComponentModel.Internal;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;
using BriviNex.BaseLib.ComponentModel.Referencing.Internal;
using BriviNex.BaseLib.Diagnostics;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.LiveBinding
{
    /// <summary>
    /// Represents a reference stored by name.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class is the same as <see cref="BriviNex.BaseLib.Presentation.ComponentModel.Internal.NamedReference">NamedReference</see>,
    /// except that it implements the
    /// <see cref="BriviNex.BaseLib.ComponentModel.Internal.IExtenderEventProvider">IExtenderEventProvider</see> interface.
    /// This interface is required by the design-time code for live binding (to recognize this class as an extender
    /// and to hook to events raised by the extender object).
    /// As the interface prescribes a particular method for determining whether an object is to be recognized
    /// as an extender, this class never declares support for it (even if the referenced object indeed acts
    /// as an extender).
    /// </para>
    /// </remarks>
    [Serializable]
    [CLSCompliant(true)]
    [System.Runtime.InteropServices.ComVisible(false)]
    [BriviNex.BaseLib.Annotations.Designable]
    [TypeConverter(typeof(AutoExtensibleComponentReferenceConverter<IExtenderEventProvider>))]
    public sealed class ExtenderEventProviderNamedReference : NamedReference, IExtenderEventProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExtenderEventProviderNamedReference"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the new instance.
        /// </param>
        public ExtenderEventProviderNamedReference([NotNull] string name)
            : base(Always.PassThroughNonNull(name, "name"))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtenderEventProviderNamedReference"/> class specifying
        /// an referenced object.
        /// </summary>
        /// <param name="name">
        /// The name that has been used to create the reference.
        /// </param>
        /// <param name="reference">
        /// The specified (non-null) referenced object.
        /// </param>
        public ExtenderEventProviderNamedReference([NotNull] string name, [NotNull] object reference)
            : base(Always.PassThroughNonNull(name, "name"), Always.PassThroughNonNull(reference, "reference"))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtenderEventProviderNamedReference"/> class as a copy
        /// of an existing instance.
        /// </summary>
        /// <param name="namedReference">
        /// The existing instance whose state is to be used to initialize the new instance.
        /// </param>
        /// <remarks>
        /// <para>
        /// This is a copy constructor.
        /// </para>
        /// </remarks>
        public ExtenderEventProviderNamedReference([NotNull] ExtenderEventProviderNamedReference namedReference)
            : base(Always.PassThroughNonNull(namedReference, "namedReference"))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtenderEventProviderNamedReference"/> class from
        /// an existing named reference.
        /// </summary>
        /// <param name="namedReference">
        /// The existing named reference whose state is to be used to initialize the new instance.
        /// </param>
        public ExtenderEventProviderNamedReference([NotNull] INamedReference namedReference)
            : base(Always.PassThroughNonNull(namedReference, "namedReference"))
        {
        }

        /// <summary>
        /// Determines whether the specified object can be extended; this class never declares such support.
        /// </summary>
        public bool CanExtend(object extendee)
        {
            // The argument is still validated so that a null extendee fails here, even though the
            // answer never depends on it.
            Always.RequiresNotNull(extendee, "extendee");
            // Always false, so this reference is never itself recognized as an extender; only the
            // referenced object may be.
            return false;
        }

        /// <summary>
        /// Creates a new instance that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// The new instance of the <see cref="ExtenderEventProviderNamedReference"/>.
        /// </returns>
        [NotNull]
        private ExtenderEventProviderNamedReference DeepClone()
        {
            // Goes through the copy constructor, so the clone keeps the exact runtime type rather
            // than a plain NamedReference.
            return new ExtenderEventProviderNamedReference(this);
        }

        /// <summary>
        /// (Overrides <see cref="NamedReference.Clone">NamedReference.Clone</see>.)
        /// </summary>
        public override object Clone()
        {
            // Returns the typed copy so callers of the base Clone still get an
            // ExtenderEventProviderNamedReference.
            return DeepClone();
        }
    }
}
