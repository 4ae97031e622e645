// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Model): the undo record of one
// designed document, shared by all its nodes.
using System;
using System.Collections.Generic;

namespace Microsoft.Windows.Design.Model
{
    /// <summary>The editing scopes open on one document; changes are recorded into the innermost.</summary>
    internal sealed class ModelTree
    {
        internal readonly Stack<ModelEditingScope> Scopes = new Stack<ModelEditingScope>();

        /// <summary>True while a scope undoes its changes, so the undo steps are not recorded again.</summary>
        internal bool Reverting;

        /// <summary>Records how to undo a change, when a scope is open.</summary>
        internal void Record(Action undo)
        {
            if (!Reverting && Scopes.Count > 0)
                Scopes.Peek().Add(undo);
        }
    }
}
