// Stand-in for Visual Studio's WPF designer API (Microsoft.Windows.Design.Model): a group of document
// changes that is kept by Complete and undone by Revert or Dispose.
using System;
using System.Collections.Generic;

namespace Microsoft.Windows.Design.Model
{
    /// <summary>A group of changes: Complete keeps them, Revert (or Dispose without Complete) undoes them.</summary>
    public class ModelEditingScope : IDisposable
    {
        private readonly ModelTree _tree;
        private readonly List<Action> _undo = new List<Action>();
        private bool _ended;

        internal ModelEditingScope(ModelTree tree, string description)
        {
            _tree = tree;
            Description = description;
            tree.Scopes.Push(this);
        }

        /// <summary>The description of the change (the undo entry's text).</summary>
        public string Description { get; set; }

        internal void Add(Action undo) => _undo.Add(undo);

        /// <summary>Changes apply at once here; this only checks that the scope is still open.</summary>
        public void Update()
        {
            if (_ended)
                throw new InvalidOperationException("The editing scope has already been completed or reverted.");
        }

        /// <summary>Keeps the changes. An enclosing scope can still revert them.</summary>
        public void Complete()
        {
            if (!End())
                return;
            if (_tree.Scopes.Count > 0)
                foreach (var undo in _undo)
                    _tree.Scopes.Peek().Add(undo);
        }

        /// <summary>Undoes the changes, newest first.</summary>
        public void Revert()
        {
            if (!End())
                return;
            _tree.Reverting = true;
            try
            {
                for (int i = _undo.Count - 1; i >= 0; i--)
                    _undo[i]();
            }
            finally
            {
                _tree.Reverting = false;
            }
        }

        public void Dispose() => Revert();

        private bool End()
        {
            if (_ended)
                return false;
            _ended = true;
            // Inner scopes left open end with this one.
            while (_tree.Scopes.Count > 0 && _tree.Scopes.Pop() != this)
            {
            }
            return true;
        }
    }
}
