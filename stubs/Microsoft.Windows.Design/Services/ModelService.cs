// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Services): the service that
// gives the designed document's root node; the host publishes it in EditingContext.Services.
using System;
using Microsoft.Windows.Design.Model;

namespace Microsoft.Windows.Design.Services
{
    /// <summary>Gives the root node of the designed document.</summary>
    public class ModelService
    {
        public ModelService(ModelItem root)
        {
            Root = root ?? throw new ArgumentNullException(nameof(root));
        }

        public ModelItem Root { get; }
    }
}
