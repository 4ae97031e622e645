/*
 * A borderless form with Create, Remove and Cancel buttons, laid out by InitializeComponent from
 * the form's resources. Each button closes the form, and its DialogResult tells a caller which was
 * chosen: Yes for Create, No for Remove and Cancel for Cancel. EnableCreate and EnableRemove each
 * keep a backing flag and their button's Enabled state in step, so a caller can offer only the
 * actions that make sense.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using JetBrains.Annotations;
using BriviNex.BaseLib.Annotations;
using BriviNex.BaseLib.Testing;


namespace BriviNex.BaseLib.Design
{
    /// <summary>
    /// Shared object editor form.
    /// </summary>
    [Tester(@"BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    [Designable]
    public class CreateOrRemoveForm: Form
    {
        [CanBeNull]
        private IContainer components;
        [NotNull]
        private Button createButton;
        [NotNull]
        private Button removeButton;
        [NotNull]
        private Button cancelButton;

        /// <summary>
        /// Backing flag for EnableCreate; it starts true, matching the property's DefaultValue.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _enableCreate = true;

        /// <summary>
        /// Backing flag for EnableRemove; it starts true, matching the property's DefaultValue.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _enableRemove = true;


        /// <summary>
        /// Constructor.
        /// </summary>
        public CreateOrRemoveForm()
        {
            // Must run before either Enable property is set, because both setters use buttons that
            // are null until InitializeComponent creates them.
            InitializeComponent();

            // Prevent placing dockable window on display using "TopLevel property cannot be set when parent of control is non-null." error.
            TopLevel = false;
        }


        /// <summary>
        /// Determines whether the Create button is enabled.
        /// </summary>
        [DefaultValue(true)]
        [Description("Determines whether the Create button is enabled.")]
        [DisplayName(@"Enable Create")]
        public bool EnableCreate
        {
            get { return _enableCreate; }
            set
            {
                _enableCreate = value;
                // Copies the flag to the Create button, so the property and the button agree after
                // every set.
                createButton.Enabled = _enableCreate;
            }
        }


        /// <summary>
        /// Determines whether the Remove button is enabled.
        /// </summary>
        [DefaultValue(true)]
        [Description("Determines whether the Remove button is enabled.")]
        [DisplayName(@"Enable Remove")]
        public bool EnableRemove
        {
            get { return _enableRemove; }
            set
            {
                _enableRemove = value;
                // Copies the flag to the Remove button, so the property and the button agree after
                // every set.
                removeButton.Enabled = _enableRemove;
            }
        }


        private void cancelButton_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            // Cancel is reported through the button's DialogResult, which the click assigns to the
            // form.
            Close();
        }


        private void createButton_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            // Yes is reported through the button's DialogResult, and Close then shuts the form.
            Close();
        }


        private void removeButton_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            // No is reported through the button's DialogResult, so a caller can tell Remove apart
            // from Create (Yes) and Cancel.
            Close();
        }


        [UsedImplicitly]
        // ReSharper disable once UnusedMember.Local
        private void ObjectInvariant()
        {
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Child components are disposed only on an explicit Dispose, not during finalization.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }


        /// <summary>
        /// Layout is suspended while all three buttons are configured, and ResumeLayout(false)
        /// skips an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CreateOrRemoveForm));
            this.createButton = new Button();
            this.removeButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // createButton
            // 
            resources.ApplyResources(this.createButton, "createButton");
            this.createButton.DialogResult = DialogResult.Yes;
            this.createButton.Name = "createButton";
            this.createButton.UseVisualStyleBackColor = true;
            this.createButton.Click += new EventHandler(this.createButton_Click);
            // 
            // removeButton
            // 
            resources.ApplyResources(this.removeButton, "removeButton");
            this.removeButton.DialogResult = DialogResult.No;
            this.removeButton.Name = "removeButton";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new EventHandler(this.removeButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.FlatAppearance.BorderSize = 0;
            this.cancelButton.Image = Resource1.close;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // CreateOrRemoveForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.createButton);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "CreateOrRemoveForm";
            this.ResumeLayout(false);
        }
    }
}
