using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using BriviNex.BaseLib.Annotations;
using BriviNex.BaseLib.ComponentModel.Referencing.Internal;
using BriviNex.BaseLib.Connectivity;
using BriviNex.BaseLib.Data;
using BriviNex.BaseLib.Diagnostics;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;

#pragma warning disable CA1708
namespace BriviNex.BaseLib.Presentation.Design.LiveBinding
#pragma warning restore CA1708
{
    #region Component-based Named Reference classes

    /// <summary>
    /// Represents a named reference to a Connectivity component.
    /// </summary>
    [Serializable]
    [CLSCompliant(true)]
    [ComVisible(false)]
    [Designable]
    [TypeConverter(typeof(AutoExtensibleComponentReferenceConverter<IConnectivity>))]
    public sealed class ConnectivityNamedReference : NamedReference, IConnectivity, IServiceProvider
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">The name of the referenced object.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="name"/> is <see langword="null" />.</para>
        /// </exception>
        public ConnectivityNamedReference([NotNull] string name)
            : base(Always.PassThroughNonNull(name, nameof(name)))
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">The name of the referenced object.</param>
        /// <param name="reference">The referenced object.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="name"/> is <see langword="null" />.</para>
        /// <para>-or-</para>
        /// <para><paramref name="reference"/> is <see langword="null" />.</para>
        /// </exception>
        public ConnectivityNamedReference([NotNull] string name, [NotNull] object reference)
            : base(Always.PassThroughNonNull(name, nameof(name)), Always.PassThroughNonNull(reference, nameof(reference)))
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="namedReference">The source object.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="namedReference"/> is <see langword="null" />.</para>
        /// </exception>
        public ConnectivityNamedReference([NotNull] ConnectivityNamedReference namedReference)
            : base(Always.PassThroughNonNull(namedReference, nameof(namedReference)))
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="namedReference">The source object.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="namedReference"/> is <see langword="null" />.</para>
        /// </exception>
        public ConnectivityNamedReference([NotNull] INamedReference namedReference)
            : base(Always.PassThroughNonNull(namedReference, nameof(namedReference)))
        {
        }

        #region Implementation of System.IServiceProvider

        /// <summary>
        /// Gets a service of a specific type.
        /// </summary>
        /// <param name="serviceType">The service type.</param>
        /// <returns>
        /// Returns an object implementing the requested service.
        /// <para/>If no object of the <paramref name="serviceType"/> type is found, the method returns <see langword="null"/>.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="serviceType"/> is <see langword="null" />.</para>
        /// </exception>
        [CanBeNull]
        public object GetService([NotNull] Type serviceType)
        {
            // A null service type is rejected here, before forwarding. The caller gets
            // ArgumentNullException whether or not a proxied object exists.
            Always.RequiresNotNull(serviceType, nameof(serviceType));

            // A proxied object that is not an IConnectivity, or one that does not also implement
            // IServiceProvider, yields null.
            return ((ProxiedObject as IConnectivity) as IServiceProvider)?.GetService(serviceType);
        }

        #endregion

        #region Implementation of ICloneable

        /// <summary>
        /// Clones this object, i.e. creates a deep copy of this object.
        /// </summary>
        /// <returns>Returns a deep copy of this object.</returns>
        public override object Clone()
        {
            // The override must return a ConnectivityNamedReference. Otherwise the type converter
            // and the design surface would get a base-typed copy that no longer forwards to the
            // connectivity component.
            return DeepClone();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This is kept as a typed helper so internal callers get the concrete type without casting
        /// the object returned by Clone.
        /// </summary>
        [NotNull]
        private ConnectivityNamedReference DeepClone()
        {
            // The copy goes through the typed copy constructor, so the clone has the same concrete
            // type. How deep the copy is depends on the base copy constructor; this method adds no
            // copying of its own.
            return new ConnectivityNamedReference(this);
        }

        #endregion
    }
    #endregion

    #region Data Converter-based Named Reference

    /// <summary>
    /// Represents a named reference to a data converter.
    /// </summary>
    [Serializable]
    [CLSCompliant(true)]
    [ComVisible(false)]
    [Designable]
    [TypeConverter(typeof(AutoExtensibleComponentReferenceConverter<IDataConverter>))]
    public sealed class DataConverterNamedReference : NamedReference, IDataConverter
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">The name of the referenced object.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="name"/> is <see langword="null" />.</para>
        /// </exception>
        public DataConverterNamedReference([NotNull] string name)
            : base(Always.PassThroughNonNull(name, nameof(name)))
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">The name of the referenced object.</param>
        /// <param name="reference">The referenced object.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="name"/> is <see langword="null" />.</para>
        /// <para>-or-</para>
        /// <para><paramref name="reference"/> is <see langword="null" />.</para>
        /// </exception>
        public DataConverterNamedReference([NotNull] string name, [NotNull] object reference)
            : base(Always.PassThroughNonNull(name, nameof(name)), Always.PassThroughNonNull(reference, nameof(reference)))
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="namedReference">The source object.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="namedReference"/> is <see langword="null" />.</para>
        /// </exception>
        public DataConverterNamedReference([NotNull] DataConverterNamedReference namedReference)
            : base(Always.PassThroughNonNull(namedReference, nameof(namedReference)))
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="namedReference">The source object.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="namedReference"/> is <see langword="null" />.</para>
        /// </exception>
        public DataConverterNamedReference([NotNull] INamedReference namedReference)
            : base(Always.PassThroughNonNull(namedReference, nameof(namedReference)))
        {
        }

        #region Implementation of IDataConverter

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>Returns the result of the conversion.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="culture"/> is <see langword="null" />.</para>
        /// </exception>
        /// <remarks>
        /// <paramref name="parameter"/> may be <see langword="null" />.
        /// <para>Returns <see langword="null" /> if <see cref="NamedReference.ProxiedObject"/> is <see langword="null" />.</para>
        /// </remarks>
        public object Convert(object value, object parameter, CultureInfo culture)
        {
            // The culture is checked before the proxied object is looked at. A null culture
            // therefore throws ArgumentNullException even when no converter is resolved and the
            // result would otherwise be null.
            Always.RequiresNotNull(culture, nameof(culture));

            // A missing proxied object, or one that is not an IDataConverter, makes the conversion
            // return null rather than throw. The caller cannot tell that result apart from a
            // converter that really produced null.
            return (ProxiedObject as IDataConverter)?.Convert(value, parameter, culture);
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>Returns the result of the conversion.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="culture"/> is <see langword="null" />.</para>
        /// </exception>
        /// <remarks>
        /// <paramref name="parameter"/> may be <see langword="null" />.
        /// <para>Returns <see langword="null" /> if <see cref="NamedReference.ProxiedObject"/> is <see langword="null" />.</para>
        /// </remarks>
        public object ConvertBack(object value, object parameter, CultureInfo culture)
        {
            // The check order matches Convert: a null culture is rejected first, whatever the
            // state of the proxied object.
            Always.RequiresNotNull(culture, nameof(culture));

            // This follows the same rule as Convert: a missing proxied object, or one that is not
            // an IDataConverter, gives null. It keeps both directions symmetric, so a binding with
            // no converter resolved yet does not fail in either direction.
            return (ProxiedObject as IDataConverter)?.ConvertBack(value, parameter, culture);
        }

        #endregion

        #region Implementation of ICloneable

        /// <summary>
        /// Clones this object, i.e. creates a deep copy of this object.
        /// </summary>
        /// <returns>Returns a deep copy of this object.</returns>
        public override object Clone()
        {
            // The override must return a DataConverterNamedReference. Otherwise the copy would
            // lose the IDataConverter forwarding.
            return DeepClone();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This is kept as a typed helper so internal callers get the concrete type without casting
        /// the object returned by Clone.
        /// </summary>
        [NotNull]
        private DataConverterNamedReference DeepClone()
        {
            // The copy goes through the typed copy constructor, so the clone stays a
            // DataConverterNamedReference. How deep the copy is depends on the base copy
            // constructor.
            return new DataConverterNamedReference(this);
        }

        #endregion
    }
    #endregion
}
