using System;
using System.ComponentModel;
using System.Windows.Forms;
using JetBrains.Annotations;
using BriviNex.BaseLib.Connectivity;

namespace BriviNex.BaseLib.Forms.Connectivity
{
    /// <summary>
    /// A modal dialog in which the user edits the point of a binding, for a given connectivity.
    /// </summary>
    /// <remarks>
    /// The point is shown in a property grid under its own type, so that its type converter and editor apply; the
    /// editors get the <see cref="Connectivity"/> as the <see cref="IConnectivity"/> service. <see cref="Point"/> is
    /// both the initial value and the result, which is set only when the user presses OK.
    /// </remarks>
    [DefaultProperty("Point")]
    public class PointEditorDialog : CommonDialog
    {
        /// <summary>
        /// The connectivity whose points are edited.
        /// </summary>
        [DefaultValue(null)]
        [CanBeNull]
        public IConnectivity Connectivity { get; set; }

        /// <summary>
        /// The point: the initial value, and the result after OK.
        /// </summary>
        [DefaultValue(null)]
        [CanBeNull]
        public object Point { get; set; }

        /// <summary>
        /// The title of the dialog.
        /// </summary>
        [NotNull]
        public string Title { get; set; } = "Point";

        /// <summary>
        /// Clears the connectivity and the point.
        /// </summary>
        public override void Reset()
        {
            Connectivity = null;
            Point = null;
        }

        /// <summary>
        /// Runs the dialog; the point is taken over on OK.
        /// </summary>
        protected override bool RunDialog(IntPtr hwndOwner)
        {
            var holder = new PointHolder(this, Point);
            using (var form = new Form())
            using (var grid = new PropertyGrid())
            using (var okButton = new Button())
            using (var cancelButton = new Button())
            {
                form.Text = Title;
                form.StartPosition = FormStartPosition.CenterParent;
                form.ClientSize = new System.Drawing.Size(400, 300);
                form.MinimizeBox = form.MaximizeBox = form.ShowInTaskbar = false;
                okButton.Text = "OK";
                okButton.DialogResult = DialogResult.OK;
                cancelButton.Text = "Cancel";
                cancelButton.DialogResult = DialogResult.Cancel;
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
                buttons.Controls.Add(cancelButton);
                buttons.Controls.Add(okButton);
                grid.Dock = DockStyle.Fill;
                grid.Site = holder;
                grid.SelectedObject = holder;
                form.Controls.Add(grid);
                form.Controls.Add(buttons);
                form.AcceptButton = okButton;
                form.CancelButton = cancelButton;
                Control owner = Control.FromHandle(hwndOwner);
                if (form.ShowDialog(owner) != DialogResult.OK)
                    return false;
            }
            Point = holder.Point;
            return true;
        }

        /// <summary>
        /// Holds the point being edited, as one property of the point's own type; it is also the site of the grid,
        /// through which the connectivity is given to editors.
        /// </summary>
        private sealed class PointHolder : CustomTypeDescriptor, ISite
        {
            public PointHolder([NotNull] PointEditorDialog dialog, [CanBeNull] object point)
            {
                _dialog = dialog;
                Point = point;
            }

            public object Point { get; set; }

            public override PropertyDescriptorCollection GetProperties() => GetProperties(null);

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                return new PropertyDescriptorCollection(new PropertyDescriptor[] { new PointPropertyDescriptor(Point?.GetType() ?? typeof(object)) });
            }

            public override object GetPropertyOwner(PropertyDescriptor pd) => this;

            public IComponent Component => _dialog;

            public IContainer Container => null;

            public bool DesignMode => false;

            public string Name
            {
                get => _dialog.Title;
                set => _dialog.Title = value;
            }

            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IConnectivity) ? _dialog.Connectivity : (_dialog.Connectivity as IServiceProvider)?.GetService(serviceType);
            }

            [NotNull]
            private readonly PointEditorDialog _dialog;
        }

        /// <summary>
        /// The "Point" property of a holder, typed as the point's type.
        /// </summary>
        private sealed class PointPropertyDescriptor : PropertyDescriptor
        {
            public PointPropertyDescriptor([NotNull] Type pointType) : base("Point", new Attribute[] { new RefreshPropertiesAttribute(RefreshProperties.All) })
            {
                PropertyType = pointType;
            }

            public override Type ComponentType => typeof(PointHolder);

            public override bool IsReadOnly => false;

            public override Type PropertyType { get; }

            public override TypeConverter Converter => PropertyType == typeof(object) ? new StringConverter() : base.Converter;

            public override bool CanResetValue(object component) => false;

            public override object GetValue(object component) => ((PointHolder)component).Point;

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value) => ((PointHolder)component).Point = value;

            public override bool ShouldSerializeValue(object component) => true;
        }
    }
}
