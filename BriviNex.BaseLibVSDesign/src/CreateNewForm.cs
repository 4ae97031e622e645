/*
 * A borderless form with a Create button and a Cancel button, laid out by InitializeComponent from
 * the form's resources. Each button closes the form, and its DialogResult (Yes for Create, Cancel
 * for Cancel) is what a caller reads to learn the choice. EnableCreate keeps a backing flag and
 * the Create button's Enabled state in step.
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
    /// Create a new object designer form.
    /// </summary>
    [Tester(@"BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    [Designable]
    public class CreateNewForm: Form
    {
        [CanBeNull]
        private IContainer components;
        [NotNull]
        private Button createNewButton;
        [NotNull]
        private Button cancelButton;

        /// <summary>
        /// Backing flag for EnableCreate; the setter copies it to the Create button.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _enableCreate = true;


        /// <summary>
        /// Constructor.
        /// </summary>
        public CreateNewForm()
        {
            // Must run before EnableCreate is set, because that setter uses createNewButton, which
            // is null until InitializeComponent creates it.
            InitializeComponent();

            EnableCreate = true;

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
                // Keeps the button in step with the flag, so reading EnableCreate always reports
                // the button's current state.
                createNewButton.Enabled = _enableCreate;
            }
        }


        private void cancelButton_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            // The Cancel result comes from the button's DialogResult, which the click assigns to
            // the form; Close then shuts the form.
            Close();
        }


        private void createNewButton_Click([NotNull] object sender, [NotNull] EventArgs e)
        {
            // The form reports Yes through the button's DialogResult; Close then shuts the form.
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
        /// Layout is suspended while the buttons are configured and resumed without forcing an
        /// immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CreateNewForm));
            this.createNewButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // createNewButton
            // 
            resources.ApplyResources(this.createNewButton, "createNewButton");
            this.createNewButton.DialogResult = DialogResult.Yes;
            this.createNewButton.Name = "createNewButton";
            this.createNewButton.UseVisualStyleBackColor = true;
            this.createNewButton.Click += new EventHandler(this.createNewButton_Click);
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
            // CreateNewForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.createNewButton);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "CreateNewForm";
            this.ResumeLayout(false);
        }
    }
}
