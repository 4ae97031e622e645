/*
 * Tests browsing the toolbox and adding its items to a project. WithToolboxDirectory copies
 * assemblies into a new temporary directory, registers it as a subkey of the AssemblyFoldersEx key
 * in the 32-bit registry view, and removes both afterwards. The browse tests show dialogs modally
 * through ModalDriver, whose timer finds the BrowseNodesForm while ShowDialog runs its message
 * loop, then selects tree and list entries and clicks OK or Cancel. The reference tests register a
 * DevEnvSolution with RunningDevEnv before calling into ProjectService and clear it in finally, so
 * later tests do not see that solution.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BriviNex.BaseLib.Browsing;
using BriviNex.BaseLib.Design;
using BriviNex.BaseLib.Drawing;
using BriviNex.BaseLib.Forms.Browsing.Parts;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Presentation.Design;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.ComponentModel.Toolbox;
using BriviNex.EasyOpc.DataAccess.Connectivity;
using BriviNex.EasyOpc.Toolbox;
using BriviNex.EasyOpc.UA.Connectivity;
using DevEnv;
using Microsoft.Win32;
using Xunit;

namespace BriviNex.Tests
{
    /// <summary>
    /// The directory is created, registered and deleted again inside each test, so one test's files
    /// and key never reach another.
    /// </summary>
    public class ToolboxBrowseTests
    {
        /// <summary>A component of this test assembly, which the toolbox directory also holds, with a category.</summary>
        [Category("Test components")]
        public class CategorizedComponent : Component
        {
        }

        /// <summary>
        /// Each subkey here names a folder through its default value; the test adds and removes
        /// only its own BriviNex.Tests subkey.
        /// </summary>
        private const string FoldersKey = @"SOFTWARE\Microsoft\.NETFramework\v4.5.50709\AssemblyFoldersEx";

        /// <summary>
        /// Copies this project's toolbox assemblies (and this test assembly) to a new directory registered as a
        /// toolbox directory, runs <paramref name="test"/> over it and unregisters it.
        /// </summary>
        private static void WithToolboxDirectory(Action<string> test)
        {
            // A new Guid in the name keeps repeated or overlapping runs from sharing or deleting
            // each other's directory.
            var directory = Path.Combine(Path.GetTempPath(), "BriviNexToolbox" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            // File.Copy does not overwrite, so listing two types from the same assembly would
            // throw on the second copy.
            foreach (var type in new[] { typeof(PointBinder), typeof(DAConnectivity), typeof(UAConnectivity), typeof(DAConnectivityToolboxItem), typeof(ToolboxBrowseTests) })
                File.Copy(type.Assembly.Location, Path.Combine(directory, Path.GetFileName(type.Assembly.Location)));
            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            {
                // A null value name writes the key's default value, which holds the folder path.
                using (var key = hklm.CreateSubKey(FoldersKey + @"\BriviNex.Tests"))
                    key.SetValue(null, directory);
                try
                {
                    test(directory);
                }
                finally
                {
                    // Cleanup runs even when the test fails: first the registry subkey, then the
                    // directory with all its copied files.
                    hklm.DeleteSubKeyTree(FoldersKey + @"\BriviNex.Tests");
                    Directory.Delete(directory, true);
                }
            }
        }

        /// <summary>Runs the dialog and drives its browse form.</summary>
        private static DialogResult ShowDriven(CommonDialog dialog, Action<BrowseNodesForm> drive)
        {
            // ShowDialog blocks in its own message loop; ModalDriver's timer ticks inside that
            // loop, casts the found form and passes it to drive.
            return ModalDriver.Run(form => form is BrowseNodesForm, form => drive((BrowseNodesForm)form), dialog.ShowDialog);
        }

        /// <summary>
        /// Direct children that match are tried before any descendant; a null text matches any
        /// control. Returns null when nothing matches, so callers can test for absence.
        /// </summary>
        private static T Find<T>(Control parent, string text = null) where T : Control =>
            parent.Controls.OfType<T>().Where(control => text == null || control.Text == text)
                .Concat(parent.Controls.Cast<Control>().Select(child => Find<T>(child, text))).FirstOrDefault(c => c != null);

        [Fact]
        public void BrowseDialogShowsTheIsolatedScansItemsByCategoryAndReturnsThePick()
        {
            WithToolboxDirectory(directory =>
            {
                // The scan runs in its own application domain, so its reflection-only loads stay there.
                var items = new IsolatedToolboxItemSource().GetToolboxItems(null).ToList();
                // Each item must be a CrossDomainToolboxItem, the type handed out across the
                // scan's application domain.
                Assert.All(items, item => Assert.IsType<CrossDomainToolboxItem>(item));
                Assert.Contains(items, item => item.TypeName == typeof(PointBinder).FullName);
                // PointBinder must be listed and AbstractBinding must not, so the scan filters the
                // types it finds.
                Assert.DoesNotContain(items, item => item.TypeName == typeof(AbstractBinding).FullName);
                var daItem = items.Single(item => item.TypeName == typeof(DAConnectivity).FullName);
                Assert.Equal(typeof(DAConnectivity).Namespace, daItem.GetItemTypeNamespace());
                // The original location must be the copy in the registered directory, not the
                // assembly this test loaded.
                Assert.Equal(Path.Combine(directory, Path.GetFileName(typeof(DAConnectivity).Assembly.Location)), daItem.GetItemTypeOriginalAssemblyLocation());
                Assert.Equal(new[] { "BriviNex.BaseLib", "BriviNex.EasyOpcClassic" }, daItem.DependentAssemblies.Select(name => name.Name));

                using (var dialog = new ToolboxBrowseDialog())
                {
                    // As the designer's Reset does: the browsing must then take the new inputs.
                    var inputs = dialog.Inputs;
                    // ResetValue works as the designer's Reset: Inputs is replaced, and the items
                    // are then set on the new object.
                    TypeDescriptor.GetProperties(dialog)["Inputs"].ResetValue(dialog);
                    Assert.NotSame(inputs, dialog.Inputs);
                    dialog.Inputs.ToolboxItems = items;
                    string[] categories = null;
                    var result = ShowDriven(dialog, form =>
                    {
                        var tree = Find<TreeView>(form);
                        var root = tree.Nodes[0];
                        Assert.IsType<RootBrowseNode>(root.Tag);
                        // Category names are read from the tags of the root's child nodes before
                        // one category is selected.
                        categories = root.Nodes.Cast<TreeNode>().Select(node => ((ToolboxCategoryNode)node.Tag).CategoryName).ToArray();
                        tree.SelectedNode = root.Nodes.Cast<TreeNode>().Single(node => ((ToolboxCategoryNode)node.Tag).CategoryName == "Test components");
                        var list = Find<ListView>(form);
                        // The pattern also passes when AcceptButton is null; OK must not be
                        // enabled before a list item is chosen.
                        Assert.False(form.AcceptButton is Button ok && ok.Enabled, "OK is enabled without an item");
                        // Single also checks that the test category holds exactly one item.
                        list.Items.Cast<ListViewItem>().Single().Selected = true;
                        Assert.True(((Button)form.AcceptButton).Enabled, "OK is disabled with an item chosen");
                        ((Button)form.AcceptButton).PerformClick();
                    });

                    Assert.Equal(DialogResult.OK, result);
                    // Sorted because node order is not part of the check; the empty name is the
                    // category of items that have none.
                    Assert.Equal(new[] { "", "Test components" }, categories.OrderBy(name => name));
                    // The null-conditional makes a missing pick fail the equality instead of
                    // throwing.
                    Assert.Equal(typeof(CategorizedComponent).FullName, dialog.InputsOutputs.CurrentToolboxItem?.TypeName);

                    // After the designer's Reset of InputsOutputs, the browsing starts at the new object's item.
                    TypeDescriptor.GetProperties(dialog)["InputsOutputs"].ResetValue(dialog);
                    // The pick is set on the new InputsOutputs after the reset, so the next browse
                    // must start from it.
                    dialog.InputsOutputs.CurrentToolboxItem = items.Single(item => item.TypeName == typeof(PointBinder).FullName);
                    ShowDriven(dialog, form =>
                    {
                        Assert.Equal(nameof(PointBinder), Find<ListView>(form).SelectedItems.Cast<ListViewItem>().Single().Text);
                        // Cancel ends the second browse; only the preselection matters here.
                        form.CancelButton.PerformClick();
                    });
                }
            });
        }

        [Fact]
        public void CollectionDialogAddsAToolboxItemsComponentsAndReferencesItsAssemblies()
        {
            WithToolboxDirectory(directory =>
            {
                // Registering the solution lets RunningDevEnv.GetDte return it, so references the
                // editor adds can be read back below.
                var solution = new DevEnvSolution();
                var application = solution.AddProject("Application", "Application");
                RunningDevEnv.Register(solution);
                try
                {
                    // The temporary host of the component-bag dialog, with the services NamedValueCollectionEditor gives it.
                    var host = new DesignerHost(new ServiceContainer());
                    host.AddService(typeof(ProjectService), new ProjectService("Application"));
                    host.AddService(typeof(ITypeResolutionService), new TypeResolutionService());
                    var editor = new NewItemTypesCollectionEditor(typeof(List<object>), SizeFactors.Large)
                    {
                        BrowseInstances = () => ToolboxBrowseDialog.CreateComponentsFromToolbox(host)
                    };

                    // The outer driver waits for the collection form, found by its Toolbox…
                    // button. Inside it, a second driver clicks that button and drives the browse
                    // form it opens modally. The inner run returns 0 only because PerformClick
                    // returns nothing. After the browse closes, the outer driver clicks OK.
                    var items = (IEnumerable<object>)ModalDriver.Run(form => Find<Button>(form, "Toolbox…") != null, form =>
                    {
                        var toolbox = Find<Button>(form, "Toolbox…");
                        ModalDriver.Run(browse => browse is BrowseNodesForm, browse =>
                        {
                            var tree = Find<TreeView>(browse);
                            // UAConnectivity has no category, so it is listed under the empty
                            // category name.
                            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(node => ((ToolboxCategoryNode)node.Tag).CategoryName == "");
                            Find<ListView>(browse).Items.Cast<ListViewItem>().Single(item => item.Text == nameof(UAConnectivity)).Selected = true;
                            ((Button)browse.AcceptButton).PerformClick();
                        }, () => { toolbox.PerformClick(); return 0; });
                        ((Button)form.AcceptButton).PerformClick();
                    }, () => editor.EditValue(new EditorTypeDescriptorContext(null, null, null, host), new EditorServiceProvider(new WindowsFormsEditorService()), new List<object>()));

                    // Picking UAConnectivity also yields a PointBinder and a BindingExtender wired
                    // to it, and it comes first in the list.
                    var connectivity = Assert.IsType<UAConnectivity>(items.First());
                    var binder = items.OfType<PointBinder>().Single();
                    Assert.Same(connectivity, binder.Connectivity);
                    Assert.Same(items.OfType<BindingExtender>().Single(), binder.BindingExtender);
                    var references = ((DevEnvDte)RunningDevEnv.GetDte()).OpenSolution.ProjectList.Single(project => project.Name == application.Name)
                        .LanguageProject.ReferenceList.List.Select(reference => reference.Name);
                    // Adding the item must add references to the Application project for the
                    // item's dependent assemblies.
                    Assert.Equal(new[] { "BriviNex.BaseLib", "BriviNex.EasyOpcUA" }, references.OrderBy(name => name));
                }
                finally
                {
                    RunningDevEnv.Register(null);
                }
            });
        }

        [Fact]
        public void AddReferencesPrefersProjectsOfTheSolutionAndAddsNoDuplicates()
        {
            var solution = new DevEnvSolution();
            var application = solution.AddProject("Application", "Application");
            // The project's assembly name equals DAConnectivity's assembly name, so that
            // dependency can be met by a project reference.
            var classicProject = solution.AddProject("EasyOpcClassic", typeof(DAConnectivity).Assembly.GetName().Name);
            RunningDevEnv.Register(solution);
            try
            {
                var toolboxItem = new ToolboxItem(typeof(DAConnectivity)) { DependentAssemblies = new[] { typeof(PointBinder).Assembly.GetName(), new AssemblyName("System.Xml") } };
                var projectService = new ProjectService("Application");

                // Called twice on purpose: the second call must add no duplicate references.
                projectService.AddReferencesFor(toolboxItem, true);
                projectService.AddReferencesFor(toolboxItem, true);

                var openSolution = ((DevEnvDte)RunningDevEnv.GetDte()).OpenSolution;
                var references = openSolution.ProjectList.Single(project => project.Name == application.Name).LanguageProject.ReferenceList.List;
                // Three references: BaseLib, the classic project's assembly and System.Xml,
                // compared sorted.
                Assert.Equal(new[] { "BriviNex.BaseLib", classicProject.AssemblyName, "System.Xml" }, references.Select(reference => reference.Name).OrderBy(name => name));
                var classicReference = references.Single(reference => reference.Name == classicProject.AssemblyName);
                // The matching assembly becomes a reference to the solution's project; BaseLib has
                // no project and so stays a file reference.
                Assert.Equal(classicProject.Name, ((DevEnvProject)classicReference.SourceProject).Name);
                var baseLib = references.Single(reference => reference.Name == "BriviNex.BaseLib");
                Assert.Null(baseLib.SourceProject);
                var searchDirectory = Path.GetDirectoryName(new Uri(typeof(DAConnectivity).Assembly.CodeBase).LocalPath);
                // The file reference points into the directory of DAConnectivity's CodeBase, where
                // BaseLib is looked up.
                Assert.Equal(Path.Combine(searchDirectory, "BriviNex.BaseLib.dll"), baseLib.Path);
                // A project name absent from the solution raises ArgumentException.
                Assert.Throws<ArgumentException>(() => new ProjectService("Missing").AddReferencesFor(toolboxItem, true));
            }
            finally
            {
                RunningDevEnv.Register(null);
            }
        }
    }
}
