using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using JetBrains.Annotations;
using BriviNex.BaseLib.Forms.Browsing.Parts;

namespace BriviNex.BaseLib.Forms.Browsing.Generalized.Internal
{
    /// <summary>
    /// A common dialog that shows a tree of browse nodes supplied by its <see cref="BrowseSupport"/> and lets the
    /// user choose one.
    /// </summary>
    [ToolboxItem(false)]
    public class BrowseDialog : CommonDialog
    {
        /// <summary>
        /// Gets or sets what the dialog browses and how. Must be set before the dialog is shown.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IBrowseSupport BrowseSupport { get; set; }

        /// <summary>
        /// Gets the path (from the root) of the node chosen when the dialog was last closed with OK.
        /// </summary>
        [Browsable(false)]
        [NotNull]
        public IEnumerable<object> ResultPath { get; private set; } = Enumerable.Empty<object>();

        /// <inheritdoc />
        public override void Reset()
        {
            ResultPath = Enumerable.Empty<object>();
        }

        /// <inheritdoc />
        protected override bool RunDialog(IntPtr hwndOwner)
        {
            if (BrowseSupport == null)
                throw new InvalidOperationException("BrowseSupport must be set before the dialog is shown.");
            using (var browseNodesForm = new BrowseNodesForm())
            {
                SetupForm(browseNodesForm, true);
                var owner = hwndOwner == IntPtr.Zero ? null : Control.FromHandle(hwndOwner);
                if (browseNodesForm.ShowDialog(owner) != DialogResult.OK)
                    return false;
                RetrieveResults(browseNodesForm);
                return true;
            }
        }

        /// <summary>
        /// Takes the results from the closed form.
        /// </summary>
        protected virtual void RetrieveResults([NotNull] BrowseNodesForm browseNodesForm)
        {
            ResultPath = browseNodesForm.CurrentPath.ToArray();
        }

        /// <summary>
        /// Configures the form from <see cref="BrowseSupport"/>.
        /// </summary>
        /// <param name="browseNodesForm">The form.</param>
        /// <param name="refreshAppearance">True to apply the presentation (texts, icons, layout) as well.</param>
        protected virtual void SetupForm([NotNull] BrowseNodesForm browseNodesForm, bool refreshAppearance)
        {
            browseNodesForm.Setup(BrowseSupport, refreshAppearance);
        }
    }
}
