/*
 * Checks the WPF designer assembly's WinForms DesignerHost when it is given a NameCreationService.
 * Components added with a null name get generated names. Their extender values come back as
 * SetExtendedProperty entries, one per extendee, with the providing component attached. Saving
 * those entries into a ComponentBag's Extensions property keeps one entry per extendee, and
 * disposing the host unsites components without disposing them.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using BriviNex.BaseLib.Connectivity;
using BriviNex.BaseLib.Presentation.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;
using BriviNex.EasyOpc.DataAccess.Connectivity;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Model;
using Xunit;

namespace BriviNex.Tests
{
    /// <summary>
    /// The temporary WinForms designer host of the WPF designer assembly and the extender values it yields, which
    /// the component-bag editing saves into the page's root bag.
    /// </summary>
    public class ComponentModelDesignTests
    {
        [Fact]
        public void ExtenderValuesOfHostedComponentsAreSavedPerExtendeeInTheRootBag()
        {
            var services = new ServiceContainer();
            var host = new DesignerHost(services);
            services.AddService(typeof(INameCreationService), new NameCreationService(host));
            var composite = new CompositeConnectivity();
            var first = new DAConnectivity();
            var second = new DAConnectivity();
            var firstDisposed = false;
            first.Disposed += (sender, e) => firstDisposed = true;
            host.Add(composite, "composite1");
            host.Add(first, null);
            host.Add(second, null);
            host.Add(new Component(), "");
            host.Add(new Component(), "");
            // The null names are filled in by the name service, with a counter per type: the first
            // DAConnectivity becomes dAConnectivity1 and the second dAConnectivity2.
            Assert.Equal(new[] { "dAConnectivity1", "dAConnectivity2" }, new[] { first.Site.Name, second.Site.Name });
            // Only the first connectivity is included, so its extender value is true and the
            // second's is false.
            composite.SetIsIncluded(first, true);

            var extensions = first.GetExtenderExtensions(true).Concat(second.GetExtenderExtensions(true)).Cast<SetExtendedProperty>().ToList();
            Assert.Equal(new object[] { true, false }, extensions.Select(extension => extension.Value));
            Assert.All(extensions, extension => Assert.Same(composite, extension.Provider));

            var bag = new ComponentBag();
            ModelProperty extensionsProperty = ModelFactory.CreateItem(new EditingContext(), bag).Properties.Find("Extensions");
            foreach (var extension in extensions)
                extensionsProperty.SaveSetExtendedProperty(extension, null);
            // Saving the first extendee's entry again must not add a third entry; the count stays
            // at 2.
            extensionsProperty.SaveSetExtendedProperty(extensions[0], null);
            Assert.Equal(2, bag.Extensions.Count);

            // Disposing the host removes the site but must not raise Disposed on the component.
            host.Dispose();
            Assert.Null(first.Site);
            Assert.False(firstDisposed);
        }
    }
}
