using System.ComponentModel;
using System.Windows;
using JetBrains.Annotations;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.PropertyEditing;
using BriviNex.BaseLib.Connectivity;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Presentation.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.LiveBinding;
using BriviNex.BaseLib.Presentation.LiveBinding;

[assembly: ProvideMetadata(typeof(BriviNex.BaseLib.Presentation.Design.Metadata))]

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Supplies the designer with the metadata of this assembly: the live-binding context menu on elements, and the
    /// editors of the live presentation types; registers the save adjustment of binding bags.
    /// </summary>
    internal class Metadata : IProvideAttributeTable
    {
        /// <summary>
        /// Registers, once, the adjustment that saves the binding groups of a binding bag by name.
        /// </summary>
        static Metadata()
        {
            PresentationAdjustment.AddSpecialAdjustment(typeof(SetBindingBag), new WithBindingsSpecialAdjustment("Bindings"));
        }

        /// <summary>
        /// A new table on each read; empty when the designer takes no attributes.
        /// </summary>
        [NotNull]
        public AttributeTable AttributeTable
        {
            get
            {
                var builder = new AttributeTableBuilder();
                if (MetadataManager.CanAddAttributeToAttributeTable())
                {
                    builder.AddCustomAttributes(typeof(FrameworkElement), new FeatureAttribute(typeof(BindingContextMenuProvider)));
                    builder.AddCustomAttributes(typeof(SetBindingBag), PropertyValueEditorFor<SetBindingBagEditor>());
                    builder.AddCustomAttributes(typeof(BindingExtender), "ComposedBindingBag",
                        new BrowsableAttribute(true), PropertyValueEditorFor<ComposedBindingBagEditor>());
                    builder.AddCustomAttributes(typeof(ComponentBag), PropertyValueEditorFor<ComponentBagEditor>());
                    builder.AddCustomAttributes(typeof(ComponentBag), "Components", PropertyValueEditorFor<ComponentBagEditor>(),
                        new NewItemTypesAttribute(typeof(BindingExtender), typeof(PointBinder), typeof(CompositeConnectivity)));
                    builder.AddCustomAttributes(typeof(ElementExtensions), PropertyValueEditorFor<ExtensionsEditor>());
                    builder.AddCustomAttributes(typeof(SetExtendedProperty), "Value", PropertyValueEditorFor<AutoPropertyValueEditor>());
                    builder.AddCustomAttributes(typeof(PointBinder), "Connectivity", PropertyValueEditorFor<ReferenceStandardValuesEditor>());
                    builder.AddCustomAttributes(typeof(PointBinder), "BindingExtender", PropertyValueEditorFor<ReferenceStandardValuesEditor>());
                }
                return builder.CreateTable();
            }
        }

        [NotNull]
        private static EditorAttribute PropertyValueEditorFor<TEditor>() where TEditor : PropertyValueEditor
        {
            return new EditorAttribute(typeof(TEditor), typeof(PropertyValueEditor));
        }
    }
}
