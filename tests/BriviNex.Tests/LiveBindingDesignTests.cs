/*
 * Tests the live-binding design helpers of the WPF designer assembly that need no WPF window. The
 * tests cover named references, the saving of binding bags into a ComponentBag through
 * ModelFactory model items, design-time adjustment of references, and the listing of extender and
 * binder names. They also cover the splitting of composed bindings by target, the collection
 * editor with declared new-item types, and the point editor dialog. Each test builds its own
 * Container and bags; the dialogs are driven through ModalDriver.Run, as in the other test
 * classes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BriviNex.BaseLib.Design;
using BriviNex.BaseLib.Drawing;
using BriviNex.BaseLib.Connectivity;
using BriviNex.BaseLib.Data;
using BriviNex.BaseLib.Forms.Connectivity;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Presentation;
using BriviNex.BaseLib.Presentation.ComponentModel;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;
using BriviNex.BaseLib.Presentation.Design;
using BriviNex.BaseLib.Presentation.Design.Customizable;
using BriviNex.BaseLib.Presentation.Design.LiveBinding;
using BriviNex.BaseLib.Presentation.LiveBinding;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Model;
using Xunit;

namespace BriviNex.Tests
{
    /// <summary>
    /// The live-binding design parts of the WPF designer assembly that run without WPF: on the designer stand-in.
    /// </summary>
    public class LiveBindingDesignTests
    {
        /// <summary>
        /// Upper case one way and lower case the other, so a result shows which direction a
        /// reference forwarded to.
        /// </summary>
        private sealed class UpperCaseConverter : IDataConverter
        {
            public object Convert(object value, object parameter, CultureInfo culture) => ((string)value).ToUpper(culture);
            public object ConvertBack(object value, object parameter, CultureInfo culture) => ((string)value).ToLower(culture);
        }

        /// <summary>
        /// Component.GetService is protected; this class makes it reachable through
        /// IServiceProvider, so a reference can forward service requests to the component's site.
        /// </summary>
        private sealed class ServingConnectivity : Component, IConnectivity, IServiceProvider
        {
            object IServiceProvider.GetService(Type serviceType) => GetService(serviceType);
        }

        [Fact]
        public void NamedReferencesForwardToTheirComponents()
        {
            var container = new Container();
            var connectivity = new ServingConnectivity();
            container.Add(connectivity, "connectivity1");

            // The reference forwards GetService to its component, so it returns the container the
            // component is sited in. The unsited composite yields null.
            var connectivityReference = new ConnectivityNamedReference("connectivity1", connectivity);
            Assert.Same(container, connectivityReference.GetService(typeof(IContainer)));
            Assert.Throws<ArgumentNullException>(() => connectivityReference.GetService(null));
            Assert.Null(new ConnectivityNamedReference("composite1", new CompositeConnectivity()).GetService(typeof(IContainer)));

            var converterReference = new DataConverterNamedReference("converter1", new UpperCaseConverter());
            Assert.Equal("ABC", converterReference.Convert("abc", null, CultureInfo.InvariantCulture));
            Assert.Equal("abc", converterReference.ConvertBack("ABC", null, CultureInfo.InvariantCulture));
            // A reference built with only a name has no converter behind it, so Convert returns
            // null.
            Assert.Null(new DataConverterNamedReference("unresolved").Convert("abc", null, CultureInfo.InvariantCulture));

            // The clone keeps the name as its site name and the same proxied object. It must not
            // claim to extend the very object it proxies.
            var clone = (ExtenderEventProviderNamedReference)new ExtenderEventProviderNamedReference("extender1", connectivity).Clone();
            Assert.Equal("extender1", clone.Site.Name);
            Assert.Same(connectivity, clone.ProxiedObject);
            Assert.False(clone.CanExtend(connectivity));
            // A design container takes a reference over from its own name site.
            container.Add(clone, "extender2");
            Assert.Equal("extender2", clone.Site.Name);
            Assert.Same(container, clone.Site.Container);

            // The type converter of a reference resolves a name among the container's components, and keeps an
            // unknown name as a reference of its own type.
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(ConnectivityNamedReference));
            // The context supplies the container, so the converter can look names up among its
            // components and list them as standard values.
            var context = new EditorContext(container: container);
            Assert.Same(connectivity, converter.ConvertFrom(context, CultureInfo.InvariantCulture, "connectivity1"));
            var unknown = Assert.IsType<ConnectivityNamedReference>(converter.ConvertFrom(context, CultureInfo.InvariantCulture, "missing"));
            Assert.Equal("missing", converter.ConvertToString(unknown));
            Assert.Contains(connectivity, converter.GetStandardValues(context).Cast<object>());
        }

        [Fact]
        public void SavingABindingBagKeepsItsBindingGroupAsANamedReferenceAndNamesTheProvider()
        {
            // Forces the Metadata type's static constructor to run, so its setup has happened
            // before the save below.
            RuntimeHelpers.RunClassConstructor(typeof(Metadata).TypeHandle);
            var container = new Container();
            var extender = new BindingExtender();
            container.Add(extender, "extender1");
            var group = new NamedReference("group1");
            var binding = new PointBinding { Point = "ns=2;s=A", BindingGroup = group };
            var bindingBag = new SetBindingBag { Provider = extender };
            bindingBag.Bindings.Add(binding);
            var bag = new ComponentBag();
            ModelItemCollection extensions = ModelFactory.CreateItem(new EditingContext(), bag).Properties.Find("Extensions").Collection;

            // The callback records BindingGroup during the save. It must be null then, and
            // afterwards hold a named reference called group1, while the provider becomes a
            // NamedReference named after the extender's site.
            IComponent groupWhileSaved = binding.BindingGroup;
            ModelItem saved = AdjustmentDesignUtilities.AdjustAndSaveValue(value =>
            {
                groupWhileSaved = binding.BindingGroup;
                return extensions.Add(value);
            }, bindingBag, null, null);

            Assert.Null(groupWhileSaved);
            Assert.Same(bindingBag, saved.GetCurrentValue());
            Assert.Equal("group1", Assert.IsAssignableFrom<INamedReference>(binding.BindingGroup).GetReferenceName());
            Assert.Equal("extender1", Assert.IsType<NamedReference>(bindingBag.Provider).Name);
            Assert.Same(bindingBag, Assert.Single(bag.Extensions));
        }

        /// <summary>
        /// The map sends the real extender to its clone. Adjustment for design-time running
        /// replaces the provider with a new reference of the same name that proxies the clone, and
        /// leaves the original reference unresolved. A reset that maps the clone to null then
        /// clears the provider.
        /// </summary>
        [Fact]
        public void DesignTimeAdjustmentResolvesNamesToClonesAndResetsRemovedReferences()
        {
            var container = new Container();
            var extender = new BindingExtender();
            container.Add(extender, "extender1");
            var extenderClone = new BindingExtender();
            var reference = new NamedReference("extender1");
            var entry = new SetBindingBag { Provider = reference };
            var provider = new ContainerProvider(container);
            var context = new PresentationContext { IsValid = true, NameResolver = new NamedReferenceResolver(provider) };

            entry.AdjustObject(PropertyBehaviors.BeforeRunInDesignTimeMask, context, new Dictionary<object, object> { { extender, extenderClone } });

            var adjusted = Assert.IsType<NamedReference>(entry.Provider);
            Assert.Equal("extender1", adjusted.Name);
            Assert.Same(extenderClone, adjusted.ProxiedObject);
            Assert.Null(reference.ProxiedObject);

            entry.AdjustObject(PropertyBehaviors.ResetReference, null, new Dictionary<object, object> { { extenderClone, null } });
            Assert.Null(entry.Provider);
        }

        /// <summary>
        /// Offers the container's components as the named references that NamedReferenceResolver
        /// searches by name.
        /// </summary>
        private sealed class ContainerProvider : INamedReferenceProvider
        {
            public ContainerProvider(IContainer container) => NamedReferences = container.Components;
            public System.Collections.ICollection NamedReferences { get; }
        }

        /// <summary>
        /// The root bag holds extender1, binder1 linked to it, and binder2 linked to an extender
        /// outside the bag. Only extender1 and binder1 may be listed.
        /// </summary>
        [Fact]
        public void TheMenuListsTheExtendersAndTheirBindersFromTheRootBag()
        {
            var root = new System.Windows.DependencyObject();
            var container = new Container();
            var extender = new BindingExtender();
            var binder = new PointBinder { BindingExtender = extender };
            var otherBinder = new PointBinder { BindingExtender = new BindingExtender() };
            container.Add(extender, "extender1");
            container.Add(binder, "binder1");
            container.Add(otherBinder, "binder2");
            var bag = new ComponentBag();
            new IComponent[] { extender, binder, otherBinder }.ToList().ForEach(bag.Components.Add);
            Live.SetComponentBag(root, bag);

            LiveBindingDesignUtilities.GetPointBinderAndBindingExtenderNames(ModelFactory.CreateItem(new EditingContext(), root),
                new NamedReference("element1", new object()), out IEnumerable<string> extenderNames, out IEnumerable<string> binderNames);

            Assert.Equal(new[] { "extender1" }, extenderNames);
            Assert.Equal(new[] { "binder1" }, binderNames);
        }

        [Fact]
        public void ComponentBindingBagsAreSavedByNameInTheRootBagAndRemovedOneByOne()
        {
            var root = new System.Windows.DependencyObject();
            var bag = new ComponentBag();
            Live.SetComponentBag(root, bag);
            ModelItem rootItem = ModelFactory.CreateItem(new EditingContext(), root);

            // Saving component1 a second time replaces its entry: it moves behind component2, and
            // the count stays at 2 with the two new bindings.
            LiveBindingDesignUtilities.SaveSetComponentBindingBag(rootItem, "component1", "extender1", new IAbstractBinding[] { new PointBinding() }, null);
            LiveBindingDesignUtilities.SaveSetComponentBindingBag(rootItem, "component2", "extender1", new IAbstractBinding[] { new PointBinding() }, null);
            LiveBindingDesignUtilities.SaveSetComponentBindingBag(rootItem, "component1", "extender1", new IAbstractBinding[] { new PointBinding(), new PointBinding() }, null);
            Assert.Equal(new[] { "component2", "component1" }, bag.Extensions.Cast<SetBindingBag>().Select(entry => ((NamedReference)entry.Extendee).Name));
            Assert.Equal(2, ((SetBindingBag)bag.Extensions[1]).Bindings.Count);

            // An empty binding list removes component1's entry and leaves component2's entry, with
            // its provider name, unchanged.
            LiveBindingDesignUtilities.SaveSetComponentBindingBag(rootItem, "component1", "extender1", new IAbstractBinding[0], null);
            var remaining = Assert.IsType<SetBindingBag>(Assert.Single(bag.Extensions));
            Assert.Equal("component2", ((NamedReference)remaining.Extendee).Name);
            Assert.Equal("extender1", ((NamedReference)remaining.Provider).Name);
        }

        [Fact]
        public void EditAllSplitsTheComposedBindingsByTheirTargetElements()
        {
            var element1 = new object();
            var element2 = new object();
            var element3 = new object();
            var extender = new BindingExtender();
            var target1 = new NamedReference("element1", element1);
            var target2 = new NamedReference("element2", element2);
            extender.SetBindingBag(target1, new BindingBag(null, new IAbstractBinding[] { new PointBinding(), new PointBinding() }));
            extender.SetBindingBag(target2, new BindingBag(null, new IAbstractBinding[] { new PointBinding() }));

            // The keys are the objects behind the references: element1 and element2 from the bags'
            // targets, and element3 from the passed list. element3 has no bindings, so it maps to
            // null.
            Dictionary<object, BindingCollection> split = LiveBindingDesignUtilities.GetElementBindingCollections(
                extender.ComposedBindingBag.Bindings, new object[] { target1, new NamedReference("element3", element3) });

            Assert.Equal(new[] { element1, element2, element3 }, split.Keys.ToArray());
            Assert.Equal(2, split[element1].Count);
            Assert.Single(split[element2]);
            Assert.Null(split[element3]);
        }

        /// <summary>
        /// The NewItemTypes attribute on the property descriptor sets which types the editor
        /// offers; CollectionEditor exposes them only through a non-public property, read here by
        /// reflection. Cancel must set ChangesCanceled and return the same list instance, and OK
        /// must clear ChangesCanceled.
        /// </summary>
        [Fact]
        public void ComponentCollectionDialogOffersTheDeclaredNewItemTypesAndTellsACancel()
        {
            var items = new List<IComponent> { new BindingExtender() };
            var property = TypeDescriptor.CreateProperty(typeof(ComponentBag), "Components", typeof(Collection<IComponent>),
                new Microsoft.Windows.Design.PropertyEditing.NewItemTypesAttribute(typeof(PointBinder), typeof(BindingExtender)));
            var editor = new NewItemTypesCollectionEditor(typeof(Collection<IComponent>), SizeFactors.Large);
            var context = new EditorContext(propertyDescriptor: property);
            Type[] offered = null;

            object result = RunDialog(() => editor.EditValue(context, context, items), form =>
            {
                offered = (Type[])typeof(CollectionEditor).GetProperty("NewItemTypes", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
                ((Button)form.CancelButton).PerformClick();
            });

            Assert.Equal(new[] { typeof(PointBinder), typeof(BindingExtender) }, offered);
            Assert.True(editor.ChangesCanceled);
            Assert.Same(items, result);
            RunDialog(() => editor.EditValue(context, context, items), form => ((Button)form.AcceptButton).PerformClick());
            Assert.False(editor.ChangesCanceled);
        }

        /// <summary>
        /// The editor's collection form is picked as the first form that has an AcceptButton.
        /// </summary>
        private static T RunDialog<T>(Func<T> show, Action<Form> drive)
        {
            return ModalDriver.Run(form => form.AcceptButton != null, drive, show);
        }

        /// <summary>
        /// OK takes the edited point and Cancel keeps the point from the previous OK, so B survives
        /// the attempt to set C.
        /// </summary>
        [Fact]
        public void PointEditorDialogTakesTheEditedPointOnlyOnOk()
        {
            using (var dialog = new PointEditorDialog { Point = "ns=2;s=A" })
            {
                Assert.Equal(DialogResult.OK, ShowAndEdit(dialog, "ns=2;s=B", ok: true));
                Assert.Equal("ns=2;s=B", dialog.Point);
                Assert.Equal(DialogResult.Cancel, ShowAndEdit(dialog, "ns=2;s=C", ok: false));
                Assert.Equal("ns=2;s=B", dialog.Point);
            }
        }

        /// <summary>
        /// The predicate waits until the grid has its selected object, so the driver does not act
        /// on an empty form. Point is then set on that object through TypeDescriptor, as a grid
        /// edit would, before OK or Cancel is clicked.
        /// </summary>
        private static DialogResult ShowAndEdit(PointEditorDialog dialog, string newPoint, bool ok)
        {
            return ModalDriver.Run(form => form.Text == dialog.Title && form.Controls.OfType<PropertyGrid>().FirstOrDefault()?.SelectedObject != null, form =>
            {
                var grid = form.Controls.OfType<PropertyGrid>().First();
                TypeDescriptor.GetProperties(grid.SelectedObject)["Point"].SetValue(grid.SelectedObject, newPoint);
                ((Button)(ok ? form.AcceptButton : form.CancelButton)).PerformClick();
            }, dialog.ShowDialog);
        }
    }
}
