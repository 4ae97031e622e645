using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design
{

/// <summary>
/// Provides basic property editor for custom editors that are dialog-based.
/// </summary>
[UsedImplicitly]
class ComponentBagEditor : NamedValueCollectionEditor
{
    #region Overriden methods

    /// <summary>
    /// Component bags use the shared component check instead of the base rule. That check currently
    /// accepts every set.
    /// </summary>
    public override bool ValidateObjectsBeforeSave(IEnumerable<object> objects)
    {
        return ValidateComponents(objects);
    }

    /// <summary>
    /// This is public and static so other editors can apply the same check to components.
    /// </summary>
    public static bool ValidateComponents([NotNull] IEnumerable<object> objects)
    {
        return true;
    }

    #endregion
}

}
