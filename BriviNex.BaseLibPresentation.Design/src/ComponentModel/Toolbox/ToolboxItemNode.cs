using System;
using System.ComponentModel;
using System.Drawing.Design;
using JetBrains.Annotations;
using BriviNex.BaseLib.Browsing;
using BriviNex.BaseLib.Presentation.Design;
using BriviNex.BaseLib.Testing;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    /// <summary>
    /// Represents a toolbox item as an entity that browsing can work with.
    /// </summary>
    /// <remarks>
    /// <para>This class is mainly usable to pass nodes of the deep-browsing tree to the <see cref="IBrowseable"/>
    /// interfaces of the methods that handle various "list-like data" processing.
    /// Various implmentations of with different purposes are provided in various libraries.
    /// </para>
    /// </remarks>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class ToolboxItemNode
    {
        #region Construction

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public ToolboxItemNode([NotNull] ToolboxItem toolboxItem)
        {
            // Category is read once here. A later change to the item's category does not change
            // this node or which branch lists it.
            _ToolboxItem = toolboxItem;

            // Toolbox categories. Guaranteed not to return null.
            _Category = toolboxItem.GetCategory() ?? "";
        }

        #endregion

        #region Operators

        /// <summary>
        /// Tests whether two values are equal.
        /// </summary>
        public static bool operator ==([CanBeNull] ToolboxItemNode left, [CanBeNull] ToolboxItemNode right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// Tests whether two values are not equal.
        /// </summary>
        public static bool operator !=([CanBeNull] ToolboxItemNode left, [CanBeNull] ToolboxItemNode right)
        {
            return !Equals(left, right);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the type of toolbox item.
        /// </summary>
        [DefaultValue(""),
         Description("The type of toolbox item."),
         InvalidValue(null, typeof(ArgumentNullException)),
         NotNull]
        public ToolboxItem ToolboxItem
        {
            [Pure]
            get { return _ToolboxItem; }
        }

        /// <summary>
        /// Gets the category of toolbox item.
        /// </summary>
        [DefaultValue(""),
         Description("The category of toolbox item."),
         InvalidValue(null, typeof(ArgumentNullException)),
         NotNull]
        public string Category
        {
            [Pure]
            get { return _Category; }
        }

        #endregion

        #region Private data

        [NotNull]
        private readonly ToolboxItem _ToolboxItem;

        [NotNull]
        private readonly string _Category;

        #endregion

        #region Object overrides

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requiring the exact runtime type keeps Equals symmetric between this class and any
            // subclass.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ToolboxItemNode) obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash delegates to the ToolboxItem, matching Equals, so node equality and hashing
            // follow ToolboxItem's own Equals and GetHashCode.
            return ToolboxItem.GetHashCode();
        }

        /// <summary>
        /// Returns a text that represents the object.
        /// </summary>
        public override string ToString()
        {
            // If DisplayName is null, the item's own ToString is used, so the name line never
            // becomes "null".
            return ToolboxItem.DisplayName ?? ToolboxItem.ToString();
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        protected bool Equals([NotNull] ToolboxItemNode other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Category is not compared, because it is taken from the same item at construction.
            return Equals(other.ToolboxItem, ToolboxItem);
        }

        #endregion

        #region ObjectInvariant

        /// <summary>
        /// Contains declarations of object invariants.
        /// </summary>
        [UsedImplicitly]
        private void ObjectInvariant()
        {
        }

        #endregion
    }
}
