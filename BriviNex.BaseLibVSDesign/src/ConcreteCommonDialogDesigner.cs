using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using JetBrains.Annotations;
using BriviNex.BaseLib.Design.Extensions;
using BriviNex.BaseLib.Design.Utilities;
using BriviNex.BaseLib.Testing;


namespace BriviNex.BaseLib.Design
{
    /// <summary>
    /// Provides design-time support for a component extending the <see cref="CommonDialog"/> class.
    /// </summary>
    [Tester(@"BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    public class ConcreteCommonDialogDesigner: ComponentDesigner
    {
        /// <summary>
        /// Created once, so the same verb instance goes into the cached verb collection.
        /// </summary>
        [NotNull]
        private readonly DesignerVerb _testDialogVerb;

        [CanBeNull]
        private DesignerVerbCollection _verbs;


        /// <summary>
        /// Constructor.
        /// </summary>
        public ConcreteCommonDialogDesigner()
        {
            _testDialogVerb = DesignerVerbUtilities.CreateNonBreakable(Resource1.ConcreteCommonDialogDesigner_Verbs_TestDialog, TestDialogHandler);
        }


        /// <summary>
        /// Gets the extended <see cref="System.Windows.Forms.CommonDialog" /> component.
        /// </summary>
        [CanBeNull]
        public CommonDialog CommonDialog
        {
            // Throws InvalidCastException if the designer is attached to a component that is not a
            // CommonDialog.
            get { return (CommonDialog) Component; }
        }


        /// <summary>
        /// Indicates that the <see cref="ConcreteCommonDialogDesigner"/> supports run-time display of the extended dialog.
        /// </summary>
        public virtual bool SupportsTestDialog
        {
            get { return true; }
        }


        /// <summary>
        /// Gets the design-time action lists supported by the component associated with the designer.
        /// </summary>
        [NotNull]
        public override DesignerVerbCollection Verbs
        {
            get
            {
                // The collection is built on first access and then cached. SupportsTestDialog is
                // read only at that point.
                if (_verbs == null)
                {
                    _verbs = base.Verbs;
                    if (SupportsTestDialog)
                        _verbs.Add(_testDialogVerb);
                }
                return _verbs;
            }
        }


        [UsedImplicitly]
        // ReSharper disable once UnusedMember.Local
        private void ObjectInvariant()
        {
        }


        private void TestDialogHandler([NotNull] object sender, [NotNull] EventArgs eventArgs)
        {
            // Shows the dialog modally at design time and ignores its result. The component is
            // then reported as changed.
            CommonDialog.ShowDialog();
            CommonDialog.NotifyDesignerOfChange();
        }
    }
}
