using System;

namespace BriviNex.BaseLib.Presentation.Design.Utilities
{
    /// <summary>
    /// What an editor asks the Properties window to do with the row (property container) that shows it.
    /// </summary>
    [Flags]
    internal enum WpfPropertiesWindowCommands
    {
        /// <summary>Hide the row.</summary>
        HideProperty = 1,

        /// <summary>Give the row back its own visibility (undo <see cref="HideProperty"/>).</summary>
        ResetValue = 2,
    }
}
