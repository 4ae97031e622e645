/*
 * Tests the binding library's design-time parts on a real DesignSurface host. These parts are the
 * binding-bag type editor and its modal form, the size-factor drop-down editor, the binder
 * designer, the common-dialog designer and two button-strip forms. For a modal form, each test
 * passes ModalDriver.Run three things: a check that picks the form, a driver that clicks buttons
 * by control name, and the call that opens the form. The driver's clicks and assertions run while
 * that call waits for the form to close. NewBoundForm supplies the usual setup: a host with a
 * TextBox, a PointBinder and a BindingExtender, plus the TextBox's BindingBag property.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using BriviNex.BaseLib.Design;
using BriviNex.BaseLib.Drawing;
using BriviNex.BaseLib.LiveBinding;
using Xunit;

namespace BriviNex.Tests
{
    public class BaseLibDesignTests
    {
        /// <summary>
        /// AddBinding is protected, so this subclass passes it through. A test can then add a
        /// binding the way the designer does without building a designer instance.
        /// </summary>
        private sealed class TestBinderDesigner : AbstractBinderDesigner
        {
            public static void Add(BindingExtender extender, IComponent extendee, AbstractBinding binding) => AddBinding(extender, extendee, binding);
        }

        /// <summary>
        /// The Designer attribute makes the host return ConcreteCommonDialogDesigner for this
        /// dialog. RunDialog only counts its calls and returns false, so showing the dialog opens
        /// no window.
        /// </summary>
        [Designer(typeof(ConcreteCommonDialogDesigner))]
        public class RecordingDialog : CommonDialog
        {
            public int Runs { get; private set; }
            public override void Reset() { }
            protected override bool RunDialog(IntPtr hwndOwner) { Runs++; return false; }
        }

        /// <summary>
        /// Each call builds a new DesignSurface with a Form root. Components created through its
        /// host are sited in its container and get designers, so tests share no host state.
        /// </summary>
        private static IDesignerHost NewHost() => (IDesignerHost)new DesignSurface(typeof(Form)).GetService(typeof(IDesignerHost));

        /// <summary>
        /// Runs <paramref name="run"/>, which opens a modal form of type <typeparamref name="TForm"/>, and drives that form.
        /// </summary>
        private static T WithModal<TForm, T>(Action<TForm> drive, Func<T> run) where TForm : Form
        {
            // The cast in the driver cannot fail, because the predicate only accepts forms of type
            // TForm.
            return ModalDriver.Run(form => form is TForm, form => drive((TForm)form), run);
        }

        /// <summary>
        /// Find searches all nested controls. Single throws if the name is missing or appears
        /// twice, so a renamed button fails the test at this point.
        /// </summary>
        private static void Click(Form form, string buttonName) => ((Button)form.Controls.Find(buttonName, true).Single()).PerformClick();

        /// <summary>
        /// The binder is linked to the extender before the bag is read. BindingBag is not a TextBox
        /// member, so it is looked up through TypeDescriptor, where the extender adds it for the
        /// TextBox.
        /// </summary>
        private static (IDesignerHost host, TextBox textBox, PointBinder binder, BindingExtender extender, PropertyDescriptor bagProperty) NewBoundForm()
        {
            var host = NewHost();
            var textBox = (TextBox)host.CreateComponent(typeof(TextBox));
            var binder = (PointBinder)host.CreateComponent(typeof(PointBinder));
            var extender = (BindingExtender)host.CreateComponent(typeof(BindingExtender));
            binder.BindingExtender = extender;
            return (host, textBox, binder, extender, TypeDescriptor.GetProperties(textBox)["BindingBag"]);
        }

        /// <summary>
        /// Add then OK must leave one PointBinding in the TextBox's bag. That binding must target
        /// the TextBox, be sited in the host's container and have the binder as the bag's provider;
        /// its type must also have an icon in the list view.
        /// </summary>
        [Fact]
        public void BindingBagEditorAddsPointBindingToTheComponentOnOk()
        {
            var (host, textBox, binder, extender, bagProperty) = NewBoundForm();
            var editor = (UITypeEditor)bagProperty.GetEditor(typeof(UITypeEditor));
            Assert.IsType<BindingBagEditor>(editor);
            var context = new EditorContext(textBox, host.Container, bagProperty);
            Assert.Equal(UITypeEditorEditStyle.Modal, editor.GetEditStyle(context));

            // The form is captured inside the driver so that its AllowChangeTarget can be checked
            // after it has closed.
            BindingBagEditorForm shown = null;
            var newValue = WithModal<BindingBagEditorForm, object>(form =>
            {
                shown = form;
                Click(form, "addButton");
                Assert.True(((ListView)form.Controls.Find("bindingListView", true).Single()).SmallImageList.Images.ContainsKey(nameof(PointBinding)));
                Click(form, "okButton");
            }, () => editor.EditValue(context, context, bagProperty.GetValue(textBox)));
            // EditValue only returns the new bag; writing it through the property descriptor
            // stores it on the extender, as a property grid would.
            bagProperty.SetValue(textBox, newValue);

            var bag = extender.GetBindingBag(textBox);
            Assert.Same(binder, bag.BindingProvider);
            var binding = Assert.IsType<PointBinding>(Assert.Single(bag.Bindings));
            Assert.Same(textBox, binding.ValueTarget.TargetComponent);
            Assert.Contains(binding, host.Container.Components.Cast<IComponent>());
            Assert.False(shown.AllowChangeTarget);
        }

        /// <summary>
        /// The original binding is made by the binder and sited under a fixed name. After Add and
        /// then Cancel, the editor must return the same bag instance and leave only that binding in
        /// the container, still under its name.
        /// </summary>
        [Fact]
        public void BindingBagEditorCancelKeepsTheOldBagAndItsSitedBinding()
        {
            var (host, textBox, binder, extender, bagProperty) = NewBoundForm();
            var original = (PointBinding)binder.CreateBinding(typeof(PointBinding));
            original.ValueTarget.TargetComponent = textBox;
            host.Container.Add(original, "pointBinding1");
            var oldBag = new BindingBag(binder, new IAbstractBinding[] { original });
            extender.SetBindingBag(textBox, oldBag);
            var context = new EditorContext(textBox, host.Container, bagProperty);

            var result = WithModal<BindingBagEditorForm, object>(form =>
            {
                Click(form, "addButton");
                Click(form, "cancelButton");
            }, () => new BindingBagEditor().EditValue(context, context, oldBag));

            Assert.Same(oldBag, result);
            Assert.Same(original, Assert.Single(host.Container.Components.OfType<PointBinding>()));
            Assert.Equal("pointBinding1", original.Site.Name);
        }

        /// <summary>
        /// The bag holds one binding, so item 0 is that binding. Remove and OK must take it out of
        /// both the bag and the container.
        /// </summary>
        [Fact]
        public void BindingBagEditorRemoveTakesTheBindingOutOfTheBagAndTheContainer()
        {
            var (host, textBox, binder, extender, bagProperty) = NewBoundForm();
            var original = new PointBinding();
            host.Container.Add(original, "pointBinding1");
            extender.SetBindingBag(textBox, new BindingBag(binder, new IAbstractBinding[] { original }));
            var context = new EditorContext(textBox, host.Container, bagProperty);

            var newValue = WithModal<BindingBagEditorForm, object>(form =>
            {
                ((ListView)form.Controls.Find("bindingListView", true).Single()).Items[0].Selected = true;
                Click(form, "removeButton");
                Click(form, "okButton");
            }, () => new BindingBagEditor().EditValue(context, context, bagProperty.GetValue(textBox)));
            bagProperty.SetValue(textBox, newValue);

            Assert.Empty(extender.GetBindingBag(textBox).Bindings);
            Assert.Empty(host.Container.Components.OfType<PointBinding>());
        }

        /// <summary>
        /// With no context the editor has no provider, so CreateItem throws
        /// InvalidOperationException. A binder rejects types that are not its bindings with
        /// ArgumentException.
        /// </summary>
        [Fact]
        public void BindingsAreCreatedOnlyByAProviderAndOnlyOfItsTypes()
        {
            var exception = Assert.Throws<InvalidOperationException>(() => new BindingBagEditor().CreateItem(typeof(PointBinding)));
            Assert.Contains("binding provider", exception.Message);
            Assert.Throws<ArgumentException>(() => new PointBinder().CreateBinding(typeof(BindingBag)));
        }

        [Fact]
        public void SizeFactorEditorPicksANamedFactorStartingFromTheCurrentOne()
        {
            var editor = new SizeFactorEditor();
            var context = new EditorContext();
            // The delegate acts as the drop-down. It checks that both named factors are listed
            // with the current value, Normal, preselected, and then picks Large.
            context.DropDown = control =>
            {
                var listBox = (ListBox)control;
                Assert.Equal(new[] { "Normal", "Large" }, listBox.Items.Cast<string>());
                Assert.Equal("Normal", listBox.SelectedItem);
                listBox.SelectedItem = "Large";
            };

            Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(context));
            Assert.Equal(SizeFactors.Large, editor.EditValue(context, context, SizeFactors.Normal));
            // A non-zero count shows the editor closed the drop-down after the pick.
            Assert.True(context.CloseDropDownCount > 0);
        }

        /// <summary>
        /// 7 by 7 matches no named factor, so nothing is preselected; with no pick, EditValue
        /// returns the value it was given.
        /// </summary>
        [Fact]
        public void SizeFactorEditorKeepsAnUnnamedValueWhenNothingIsPicked()
        {
            var context = new EditorContext();
            context.DropDown = control => Assert.Null(((ListBox)control).SelectedItem);

            Assert.Equal(new SizeF(7f, 7f), new SizeFactorEditor().EditValue(context, context, new SizeF(7f, 7f)));
        }

        /// <summary>
        /// The extender's designer must be AbstractBinderDesigner. Adding a binding must put it in
        /// the TextBox's bag with the binder as provider and raise ComponentChanged twice, first
        /// for the extender and then for the TextBox.
        /// </summary>
        [Fact]
        public void BinderDesignerAddsBindingToExtendeeAndReportsBothChanged()
        {
            var (host, textBox, binder, extender, _) = NewBoundForm();
            Assert.IsType<AbstractBinderDesigner>(host.GetDesigner(extender));
            var changed = new System.Collections.Generic.List<object>();
            ((IComponentChangeService)host.GetService(typeof(IComponentChangeService))).ComponentChanged += (sender, e) => changed.Add(e.Component);
            var binding = new PointBinding();

            TestBinderDesigner.Add(extender, textBox, binding);

            var bag = extender.GetBindingBag(textBox);
            Assert.Same(binding, Assert.Single(bag.Bindings));
            Assert.Same(binder, bag.BindingProvider);
            Assert.Equal(new object[] { extender, textBox }, changed);
        }

        [Fact]
        public void CommonDialogDesignerTestVerbShowsTheDialogAndReportsAChange()
        {
            var host = NewHost();
            var dialog = (RecordingDialog)host.CreateComponent(typeof(RecordingDialog));
            var changed = 0;
            ((IComponentChangeService)host.GetService(typeof(IComponentChangeService))).ComponentChanged += (sender, e) => changed += e.Component == dialog ? 1 : 0;
            // No-break spaces are turned into plain spaces, so the verb matches however its text
            // is spaced.
            var verb = host.GetDesigner(dialog).Verbs.Cast<DesignerVerb>().Single(v => v.Text.Replace('\u00A0', ' ') == "Test Dialog");

            // The dialog's RunDialog returns false, so the verb returns at once; it must run the
            // dialog once and report exactly one change for it.
            verb.Invoke();

            Assert.Equal(1, dialog.Runs);
            Assert.Equal(1, changed);
            // The product's browse dialogs get this designer by name.
            Assert.IsType<ConcreteCommonDialogDesigner>(host.GetDesigner(host.CreateComponent(typeof(BriviNex.EasyOpc.AlarmsAndEvents.Forms.Browsing.AECategoryDialog))));
        }

        /// <summary>
        /// Puts the strip form inside a shown window so that layout gives its buttons a size,
        /// clicks one button and returns the strip's DialogResult. Disposing the window also
        /// disposes the strip it contains.
        /// </summary>
        private static DialogResult Press(Form strip, string buttonName)
        {
            using (var window = new Form())
            {
                window.Controls.Add(strip);
                strip.Show();
                window.Show();
                var button = (Button)strip.Controls.Find(buttonName, true).Single();
                Assert.False(button.Size.IsEmpty);
                button.PerformClick();
                return strip.DialogResult;
            }
        }

        /// <summary>
        /// Create maps to Yes, Remove to No and Cancel to Cancel. With the matching enable switch
        /// off, the click leaves the result at None.
        /// </summary>
        [Fact]
        public void ButtonStripsReportYesNoCancelAndObeyTheirEnableSwitches()
        {
            Assert.Equal(DialogResult.Yes, Press(new CreateOrRemoveForm(), "createButton"));
            Assert.Equal(DialogResult.No, Press(new CreateOrRemoveForm(), "removeButton"));
            Assert.Equal(DialogResult.Cancel, Press(new CreateOrRemoveForm(), "cancelButton"));
            Assert.Equal(DialogResult.None, Press(new CreateOrRemoveForm { EnableRemove = false }, "removeButton"));
            Assert.Equal(DialogResult.Yes, Press(new CreateNewForm(), "createNewButton"));
            Assert.Equal(DialogResult.None, Press(new CreateNewForm { EnableCreate = false }, "createNewButton"));
            var strip = new CreateNewForm();
            Assert.Equal("Create New", strip.Controls.Find("createNewButton", false).Single().Text);
            Assert.NotNull(((Button)strip.Controls.Find("cancelButton", false).Single()).Image);
        }
    }
}
