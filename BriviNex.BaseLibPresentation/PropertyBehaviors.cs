using System;

namespace BriviNex.BaseLib.Presentation
{
    /// <summary>
    /// What is done with a property of a presentation object when it is adjusted; the masks select the adjustments
    /// of one phase.
    /// </summary>
    [Flags]
    public enum PropertyBehaviors
    {
        /// <summary>Nothing.</summary>
        None = 0,

        /// <summary>After saving, the site names of the components in the property are saved as the model names.</summary>
        SaveName = 1,

        /// <summary>The objects in the property are adjusted in turn.</summary>
        Tracked = 2,

        /// <summary>References to removed objects are reset to null (removed from lists).</summary>
        ResetReference = 4,

        /// <summary>Named components are replaced by named references to them.</summary>
        ReferenceToName = 8,

        /// <summary>Named references are resolved to the objects of their names.</summary>
        NameToReference = 16,

        /// <summary>Original objects are replaced by their design-time clones.</summary>
        OriginalToClone = 32,

        /// <summary>The adjustments made before an object is saved into the document.</summary>
        BeforeSaveMask = ReferenceToName | Tracked,

        /// <summary>The adjustments made before an object runs at design time.</summary>
        BeforeRunInDesignTimeMask = NameToReference | OriginalToClone | Tracked,

        /// <summary>The adjustments made before an object is edited by a WinForms editor.</summary>
        BeforeEditInWinFormsMask = NameToReference | OriginalToClone | Tracked,
    }
}
