using System;
using System.ComponentModel;
using JetBrains.Annotations;
using BriviNex.BaseLib.Browsing;
using BriviNex.BaseLib.Testing;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    /// <summary>
    /// Represents toolbox category.
    /// </summary>
    /// <remarks>
    /// <para>This class is mainly usable to pass nodes of the deep-browsing tree to the <see cref="IBrowseable"/>
    /// interfaces of the methods that handle various "list-like data" processing.
    /// Various implmentations of with different purposes are provided in various libraries.
    /// </para>
    /// </remarks>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class ToolboxCategoryNode
    {
        #region Construction

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public ToolboxCategoryNode([NotNull] string categoryName)
        {
            // An empty name stands for "no category" and is shown with the uncategorized text in
            // ToString.
            _CategoryName = categoryName;
        }

        #endregion

        #region Operators

        /// <summary>
        /// Tests whether two values are equal.
        /// </summary>
        public static bool operator ==([CanBeNull] ToolboxCategoryNode left, [CanBeNull] ToolboxCategoryNode right)
        {
            return Equals(left, right);
        }

        /// <summary>
        /// Tests whether two values are not equal.
        /// </summary>
        public static bool operator !=([CanBeNull] ToolboxCategoryNode left, [CanBeNull] ToolboxCategoryNode right)
        {
            return !Equals(left, right);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the name of toolbox category.
        /// </summary>
        [DefaultValue(""),
         Description("The name of toolbox category."),
         InvalidValue(null, typeof(ArgumentNullException)),
         NotNull]
        public string CategoryName
        {
            [Pure]
            get { return _CategoryName; }
        }

        #endregion

        #region Private data

        [NotNull]
        private readonly string _CategoryName;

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
            // Requiring the exact runtime type keeps Equals symmetric, since a derived node never
            // equals a base node with the same name.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ToolboxCategoryNode) obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash comes from the name alone, matching Equals, so nodes with the same name
            // land in the same bucket.
            return CategoryName.GetHashCode();
        }

        /// <summary>
        /// Returns a text that represents the object.
        /// </summary>
        public override string ToString()
        {
            // The empty name produced for uncategorized items is replaced by localized text for
            // display.
            if (string.IsNullOrEmpty(CategoryName))
            {
                return Resource1.ToolboxCategoryNode_UncategorizedText;
            }
            else
            {
                return CategoryName;
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        protected bool Equals([NotNull] ToolboxCategoryNode other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The comparison is ordinal and case-sensitive, so "Data" and "data" are separate
            // categories.
            return Equals(other.CategoryName, CategoryName);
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
