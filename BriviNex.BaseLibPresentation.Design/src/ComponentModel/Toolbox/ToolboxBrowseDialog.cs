using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using JetBrains.Annotations;
using BriviNex.BaseLib.Annotations;
using BriviNex.BaseLib.Extensions;
using BriviNex.BaseLib.Reflection.Extensions;
using BriviNex.BaseLib.Forms.Browsing.Generalized.Internal;
using BriviNex.BaseLib.Forms.Browsing.Parts;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox
{
    /// <summary>
    /// A dialog box for browsing and selecting toolbox items.
    /// </summary>
    [Serializable]
    [CLSCompliant(true)]
    [Description("Displays a dialog box from which the user can select a toolbox item.")]
    [Designable(false)]
    [ToolboxItem(false)]
    internal class ToolboxBrowseDialog : BrowseDialog
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolboxBrowseDialog"/> class.
        /// </summary>
        public ToolboxBrowseDialog()
        {
            // Construct must run before anything reads Inputs, InputsOutputs or BrowseSupport.
            Construct();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolboxBrowseDialog"/> class with a <see cref="IContainer" />.
        /// </summary>
        public ToolboxBrowseDialog([NotNull] IContainer container)
        {
            // Construct runs first so the dialog is fully set up before the container sees it.
            Construct();

            // Windows Forms Designer support
            container.Add(this);
        }

        /// <summary>
        /// Gets the object that contains all inputs to the browsing. Also contains events available for customization
        /// of the browsing.
        /// <para>
        /// This property is serialized when needed by the code-generation in a designer.
        /// It is one of the main properties used to configure the behavior of this class.
        /// </para>
        /// </summary>
        [NotNull, Category("Browsing")]
        [Description("Contains inputs to the browsing.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ToolboxBrowseInputs Inputs { get; private set; }

        /// <summary>
        /// Gets the object that contains inputs/outputs to/from the browsing.
        /// <para>
        /// This property is serialized when needed by the code-generation in a designer.
        /// It is one of the main properties used to configure the behavior of this class.
        /// </para>
        /// </summary>
        [NotNull, Category("Browsing")]
        [Description("Contains inputs/outputs to/from the browsing.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ToolboxBrowseInputsOutputs InputsOutputs { get; private set; }

        /// <summary>
        /// Browse support that this dialog should use.
        /// </summary>
        [NotNull]
        protected new ToolboxBrowseSupport BrowseSupport
        {
            // The cast holds because Construct stores a ToolboxBrowseSupport and this setter
            // accepts only that type.
            get => (ToolboxBrowseSupport)base.BrowseSupport;
            set => base.BrowseSupport = value;
        }

        /// <inheritdoc />
        protected override void RetrieveResults(BrowseNodesForm browseNodesForm)
        {
            // The base results are taken first. The selected path is then mapped back to a toolbox
            // item, which becomes the dialog's output.
            base.RetrieveResults(browseNodesForm);
            BrowseSupport.RetrieveToolboxItem(browseNodesForm.CurrentPath, out var toolboxItem);
            InputsOutputs.CurrentToolboxItem = toolboxItem;
        }

        /// <inheritdoc />
        protected override void SetupForm(BrowseNodesForm browseNodesForm, bool refreshAppearance)
        {
            base.SetupForm(browseNodesForm, refreshAppearance);
        }

        /// <summary>
        /// Lets the user pick one of the installed toolbox items, adds its assemblies to the references of the project
        /// (through the host's <see cref="ProjectService"/>, when it has one), and has the item's own toolbox item
        /// class create its components in the host, as a drop on a design surface does.
        /// </summary>
        /// <returns>The components that the item added to the host; none when the user cancels.</returns>
        [NotNull]
        internal static IEnumerable<object> CreateComponentsFromToolbox([NotNull] IDesignerHost designerHost)
        {
            ToolboxItem picked;
            using (var dialog = new ToolboxBrowseDialog())
            {
                dialog.Inputs.ToolboxItems = new IsolatedToolboxItemSource().GetToolboxItems(null);
                picked = dialog.ShowDialog() == DialogResult.OK ? dialog.InputsOutputs.CurrentToolboxItem : null;
            }
            if (picked == null)
                return Enumerable.Empty<object>();
            designerHost.GetService<ProjectService>()?.AddReferencesFor(picked, true);

            // The picked item is a plain copy; the item's type, found as the host finds types or else where the scan
            // found it, names the toolbox item class, read as the scan reads it (ToolboxItemSource).
            Type type = (designerHost.GetService<ITypeResolutionService>()?.GetAssembly(picked.AssemblyName)
                         ?? Assembly.LoadFrom(picked.GetItemTypeOriginalAssemblyLocation())).GetType(picked.TypeName, true);
            var attribute = type.SelectSingleCustomAttribute<ToolboxItemAttribute>(false);
            ToolboxItem toolboxItem = (attribute == null ? null : ToolboxItemUtilities.CreateToolboxItem(attribute, type)) ?? new ToolboxItem(type);
            var existing = designerHost.Container.Components.Cast<IComponent>().ToList();
            return toolboxItem.CreateComponents(designerHost, new Hashtable()).Where(component => !existing.Contains(component)).ToList();
        }

        #region Private methods

        private void Construct()
        {
            Inputs = new ToolboxBrowseInputs();
            InputsOutputs = new ToolboxBrowseInputsOutputs();
            // The support receives these same instances, so values set through Inputs and
            // InputsOutputs reach the browsing.
            BrowseSupport = new ToolboxBrowseSupport(Inputs, InputsOutputs);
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

        #region Designer support methods

        /// <summary>
        /// The Windows Forms designer finds the Reset and ShouldSerialize methods by name through
        /// reflection. They must keep these exact names.
        /// </summary>
        private void ResetInputsOutputs()
        {
            InputsOutputs = ToolboxBrowseInputsOutputs.Default;
            BrowseSupport = new ToolboxBrowseSupport(Inputs, InputsOutputs);
        }

        /// <summary>
        /// The value is written to designer code only when it differs from
        /// ToolboxBrowseInputsOutputs.Default.
        /// </summary>
        private bool ShouldSerializeInputsOutputs()
        {
            return (InputsOutputs != ToolboxBrowseInputsOutputs.Default);
        }

        private void ResetInputs()
        {
            Inputs = ToolboxBrowseInputs.Default;
            BrowseSupport = new ToolboxBrowseSupport(Inputs, InputsOutputs);
        }

        /// <summary>
        /// The value is written to designer code only when it differs from
        /// ToolboxBrowseInputs.Default.
        /// </summary>
        private bool ShouldSerializeInputs()
        {
            return (Inputs != ToolboxBrowseInputs.Default);
        }

        #endregion
    }
}
