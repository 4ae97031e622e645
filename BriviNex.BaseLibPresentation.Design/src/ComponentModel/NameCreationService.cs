/*
 * Creates and checks component names for a designer host. A new name is the type name with any
 * generic arity suffix removed and its first letter lower-cased. The smallest positive number the
 * host does not yet contain is then appended.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Linq;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// Creates and checks component names for a <see cref="DesignerHost"/>: the camel-cased type name and the first
    /// number not yet used.
    /// </summary>
    internal class NameCreationService : INameCreationService
    {
        [NotNull]
        private readonly DesignerHost _designerHost;

        public NameCreationService([NotNull] DesignerHost designerHost)
        {
            _designerHost = designerHost;
        }

        public string CreateName(IContainer container, Type dataType)
        {
            var typeName = dataType.Name;
            // A generic type name carries a backtick and its arity, so "List`1" is cut to "List"
            // and gives "list1", "list2" and so on.
            var backtick = typeName.IndexOf('`');
            if (backtick > 0)
                typeName = typeName.Substring(0, backtick);
            var baseName = char.ToLower(typeName[0], CultureInfo.InvariantCulture) + typeName.Substring(1);
            for (var number = 1; ; number++)
            {
                var name = baseName + number.ToString(CultureInfo.InvariantCulture);
                if (!_designerHost.ContainsName(name))
                    return name;
            }
        }

        /// <summary>
        /// Accepts a letter or underscore followed only by letters, digits or underscores; "_a1"
        /// passes, while "1a" and the empty string fail.
        /// </summary>
        public bool IsValidName(string name)
        {
            return !string.IsNullOrEmpty(name) && (char.IsLetter(name[0]) || name[0] == '_') &&
                   name.All(c => char.IsLetterOrDigit(c) || c == '_');
        }

        public void ValidateName(string name)
        {
            if (!IsValidName(name))
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "'{0}' is not a valid name.", name), nameof(name));
        }
    }
}
