using System.ComponentModel;
using System.Drawing.Design;
using JetBrains.Annotations;
using BriviNex.BaseLib.Diagnostics;

namespace BriviNex.EasyOpc.AlarmsAndEvents
{
    /// <summary>
    /// Identifies an area or a source in the address space of an alarms-and-events server, by its qualified name.
    /// </summary>
    [Editor("BriviNex.EasyOpc.Design.AlarmsAndEvents.AENodeDescriptorEditor, " + AssemblyNames.EasyOpcVSDesign, typeof(UITypeEditor))]
    public class AENodeDescriptor
    {
        /// <summary>
        /// Creates the descriptor of no node (<see cref="IsNull"/>).
        /// </summary>
        public AENodeDescriptor() : this("")
        {
        }

        /// <summary>
        /// Creates a descriptor of the node with the given qualified name.
        /// </summary>
        public AENodeDescriptor([NotNull] string qualifiedName)
        {
            QualifiedName = qualifiedName;
        }

        /// <summary>
        /// Creates a copy of another descriptor.
        /// </summary>
        public AENodeDescriptor([NotNull] AENodeDescriptor other) : this(Always.PassThroughNonNull(other, nameof(other)).QualifiedName)
        {
        }

        /// <summary>
        /// The qualified name of the area or source; empty when no node is described.
        /// </summary>
        [NotNull]
        public string QualifiedName { get; set; }

        /// <summary>
        /// Whether this descriptor describes no node.
        /// </summary>
        public bool IsNull => string.IsNullOrEmpty(QualifiedName);

        /// <inheritdoc />
        public override string ToString()
        {
            return QualifiedName;
        }
    }
}
