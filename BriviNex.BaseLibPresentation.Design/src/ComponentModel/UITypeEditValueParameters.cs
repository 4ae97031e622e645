/*
 * Holds the inputs of one UI type edit: the editor, an optional instance-creation editor, the
 * descriptor context, the service provider and the starting value. All are read-only and set once
 * in the constructor, so a later run on the dispatcher uses the inputs captured at construction.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// Everything needed to run a UI type editor later, on the dispatcher.
    /// </summary>
    internal class UITypeEditValueParameters
    {
        /// <summary>
        /// Only the editor is marked not-null; every other argument may be null.
        /// </summary>
        public UITypeEditValueParameters([NotNull] UITypeEditor uiTypeEditor, [CanBeNull] InstanceCreationEditor instanceCreationEditor,
            [CanBeNull] ITypeDescriptorContext context, [CanBeNull] IServiceProvider provider, [CanBeNull] object value)
        {
            UITypeEditor = uiTypeEditor;
            InstanceCreationEditor = instanceCreationEditor;
            Context = context;
            Provider = provider;
            Value = value;
        }

        [NotNull]
        public UITypeEditor UITypeEditor { get; }

        [CanBeNull]
        public InstanceCreationEditor InstanceCreationEditor { get; }

        [CanBeNull]
        public ITypeDescriptorContext Context { get; }

        [CanBeNull]
        public IServiceProvider Provider { get; }

        [CanBeNull]
        public object Value { get; }
    }
}
