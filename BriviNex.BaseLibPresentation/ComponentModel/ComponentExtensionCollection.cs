using System.Collections.ObjectModel;

namespace BriviNex.BaseLib.Presentation.ComponentModel
{
    /// <summary>
    /// A list of extension entries.
    /// </summary>
    public class ComponentExtensionCollection : Collection<ComponentExtension>
    {
    }
}
