using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace BriviNex.Tests
{
    /// <summary>
    /// What a property grid hands a type editor: the edited instance, its container and property, and the editor
    /// service, whose drop-down and dialog the test plays the user on.
    /// </summary>
    internal sealed class EditorContext : ITypeDescriptorContext, IWindowsFormsEditorService
    {
        public EditorContext(object instance = null, IContainer container = null, PropertyDescriptor propertyDescriptor = null)
        {
            Instance = instance;
            Container = container;
            PropertyDescriptor = propertyDescriptor;
        }

        public Action<Control> DropDown { get; set; } = control => { };
        public Func<Form, DialogResult> Dialog { get; set; } = dialog => dialog.ShowDialog();
        public int CloseDropDownCount { get; private set; }
        public IContainer Container { get; }
        public object Instance { get; }
        public PropertyDescriptor PropertyDescriptor { get; }
        public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        public bool OnComponentChanging() => true;
        public void OnComponentChanged() { }
        public void CloseDropDown() => CloseDropDownCount++;
        public void DropDownControl(Control control) => DropDown(control);
        public DialogResult ShowDialog(Form dialog) => Dialog(dialog);
    }
}
