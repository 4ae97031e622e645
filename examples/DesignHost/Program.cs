using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using BriviNex.BaseLib.Connectivity;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.EasyOpc.DataAccess.Connectivity;
using BriviNex.EasyOpc.UA.Connectivity;

namespace DesignHost
{
    /// <summary>
    /// Does the part of the host (Visual Studio) for the design-time libraries: a design surface with a
    /// form, a toolbox that creates components through their toolbox items, and a property grid over the
    /// selection, so that the designers and type editors run as they run in the IDE.
    /// </summary>
    internal static class Program
    {
        private static readonly Type[] ToolTypes =
        {
            typeof(UAConnectivity), typeof(DAConnectivity), typeof(CompositeConnectivity), typeof(PointBinder),
            typeof(BindingExtender), typeof(SampleComponent), typeof(Button), typeof(TextBox), typeof(Label)
        };

        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            SampleSetup.SetUpAlarmsAndEvents();
            SampleSetup.SetUpDataAccess();
            var services = new ServiceContainer();
            services.AddService(typeof(INameCreationService), new NameCreationService());
            var surface = new DesignSurface(services);
            surface.BeginLoad(typeof(Form));
            var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            ((Form)host.RootComponent).Text = "Designed form";

            var propertyGrid = new PropertyGrid { Dock = DockStyle.Fill };
            // Mono's design surface shows no component tray: every component is picked from this list.
            var components = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            components.Format += (sender, args) => args.Value = ((IComponent)args.ListItem).Site?.Name;
            components.SelectedIndexChanged += (sender, args) => propertyGrid.SelectedObject = components.SelectedItem;
            var changes = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
            changes.ComponentAdded += (sender, args) => components.Items.Add(args.Component);
            changes.ComponentRemoved += (sender, args) => components.Items.Remove(args.Component);
            components.Items.Add(host.RootComponent);
            var selection = (ISelectionService)surface.GetService(typeof(ISelectionService));
            selection.SelectionChanged += (sender, args) => components.SelectedItem = selection.PrimarySelection;

            var toolbox = new ListBox { Dock = DockStyle.Left, Width = 180, DisplayMember = "DisplayName" };
            foreach (var toolType in ToolTypes)
                toolbox.Items.Add(CreateToolboxItem(toolType));
            toolbox.DoubleClick += (sender, args) => components.SelectedItem = Drop((ToolboxItem)toolbox.SelectedItem, host);

            var view = (Control)surface.View;
            view.Dock = DockStyle.Fill;
            var properties = new Panel { Dock = DockStyle.Right, Width = 360 };
            properties.Controls.Add(propertyGrid);
            properties.Controls.Add(components);
            var window = new Form { Text = "BriviNex design host (double-click a toolbox item)", Size = new Size(1100, 700) };
            window.Controls.Add(view);
            window.Controls.Add(properties);
            window.Controls.Add(toolbox);
            Application.Run(window);
        }

        /// <summary>
        /// Creates the toolbox item that the type's [ToolboxItem] names, as the IDE's toolbox does.
        /// </summary>
        private static ToolboxItem CreateToolboxItem(Type toolType)
        {
            var attribute = (ToolboxItemAttribute)TypeDescriptor.GetAttributes(toolType)[typeof(ToolboxItemAttribute)];
            Type itemType;
            try
            {
                itemType = attribute?.ToolboxItemType ?? typeof(ToolboxItem);
            }
            catch (ArgumentException)
            {
                // Mono lacks some of the framework's own item types (e.g. the one of Button).
                itemType = typeof(ToolboxItem);
            }
            return (ToolboxItem)Activator.CreateInstance(itemType, toolType);
        }

        /// <summary>
        /// Creates the item's components on the surface, as a drop on the form does, and returns the first.
        /// </summary>
        private static IComponent Drop(ToolboxItem item, IDesignerHost host)
        {
            if (item == null)
                return null;
            // The product's items wire their components in CreateComponentsCore(host, values), which Mono calls only
            // through this overload; Mono's own control designers cannot take it, so plain items go the short way.
            var components = item.GetType() == typeof(ToolboxItem) ? item.CreateComponents(host) : item.CreateComponents(host, new Hashtable());
            var root = (Form)host.RootComponent;
            foreach (var control in components.OfType<Control>().Where(control => control.Parent == null))
            {
                control.Location = new Point(10, 10 + 30 * root.Controls.Count);
                root.Controls.Add(control);
            }
            return components.FirstOrDefault();
        }
    }

    /// <summary>
    /// Names new components as the IDE does (type name in camel case plus a number); Mono's design
    /// surface leaves them nameless without it.
    /// </summary>
    internal sealed class NameCreationService : INameCreationService
    {
        public string CreateName(IContainer container, Type dataType)
        {
            var baseName = char.ToLowerInvariant(dataType.Name[0]) + dataType.Name.Substring(1);
            var number = 1;
            while (container?.Components[baseName + number] != null)
                number++;
            return baseName + number;
        }

        public bool IsValidName(string name)
        {
            return !string.IsNullOrEmpty(name) && char.IsLetter(name[0]) && name.All(c => char.IsLetterOrDigit(c) || c == '_');
        }

        public void ValidateName(string name)
        {
            if (!IsValidName(name))
                throw new ArgumentException("Invalid name: " + name, nameof(name));
        }
    }
}
