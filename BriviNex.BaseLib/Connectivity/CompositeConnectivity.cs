using System.Collections.Generic;
using System.ComponentModel;
using BriviNex.BaseLib.Collections.Generic.Extensions;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Connectivity
{
    /// <summary>
    /// A connectivity composed of the other connectivity components on the form: each of them gets an
    /// extender property IsIncluded, and the composite consists of those that are included.
    /// </summary>
    [ProvideProperty("IsIncluded", typeof(IConnectivity))]
    public class CompositeConnectivity : Component, IConnectivity, IExtenderProvider
    {
        private readonly List<IConnectivity> _included = new List<IConnectivity>();

        /// <summary>
        /// Any other connectivity component can be included.
        /// </summary>
        public bool CanExtend(object extendee)
        {
            return (extendee is IConnectivity) && (extendee is IComponent) && (extendee != this);
        }

        /// <summary>
        /// Gets whether the connectivity is included in this composite.
        /// </summary>
        [DefaultValue(false)]
        [Description("Whether this connectivity is a part of the composite connectivity.")]
        public bool GetIsIncluded([NotNull] IConnectivity connectivity)
        {
            return _included.Contains(connectivity);
        }

        /// <summary>
        /// Includes the connectivity in this composite, or excludes it.
        /// </summary>
        public void SetIsIncluded([NotNull] IConnectivity connectivity, bool value)
        {
            if (!value)
                _included.Remove(connectivity);
            else
                _included.TryAddNew(connectivity);
        }
    }
}
