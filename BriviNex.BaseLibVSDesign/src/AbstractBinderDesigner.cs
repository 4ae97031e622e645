using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using JetBrains.Annotations;
using BriviNex.BaseLib.Design.Extensions;
using BriviNex.BaseLib.Diagnostics;
using BriviNex.BaseLib.LiveBinding;
using BriviNex.BaseLib.Testing;


namespace BriviNex.BaseLib.Design
{
    /// <summary>
    /// Provides design-time support for binders (binding extenders).
    /// </summary>
    [Tester(@"BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    public class AbstractBinderDesigner: ComponentDesigner
    {
        /// <summary>
        /// Adds a binding to a binding extender&#39;s extendee.
        /// </summary>
        /// <param name="bindingExtender">Binding extender.</param>
        /// <param name="extendee">The extendee (extended component).</param>
        /// <param name="binding">Binding to add.</param>
        protected static void AddBinding(
            [NotNull] BindingExtender bindingExtender,
            [NotNull] IComponent extendee,
            [NotNull] AbstractBinding binding)
        {
            // All three arguments are checked before the extender is touched, so a failure leaves
            // the binding bag as it was.
            Always.RequiresNotNull(bindingExtender, nameof(bindingExtender));
            Always.RequiresNotNull(extendee, nameof(extendee));
            Always.RequiresNotNull(binding, nameof(binding));

            // Get the original binding bag
            BindingBag originalBindingBag = bindingExtender.GetBindingBag(extendee);
            // The bag is not changed in place. Its bindings are copied, extended and wrapped in a
            // new bag that keeps the original binding provider, and that bag is then set back. The
            // same binding can be added twice, because nothing checks for duplicates.
            List<IAbstractBinding> bindingList = originalBindingBag.Bindings.ToList();

            // Add the binding
            bindingList.Add(binding);

            // Create a new binding bag from the list
            BindingBag newBindingBag = new BindingBag(originalBindingBag.BindingProvider, bindingList.ToArray());

            // Set the new binding bag
            bindingExtender.SetBindingBag(extendee, newBindingBag);

            // Notify the designer about the change
            bindingExtender.NotifyDesignerOfChange();
            // The extender and the extendee are both reported as changed so the designer treats
            // each as modified.
            extendee.NotifyDesignerOfChange();
        }


        /// <summary>
        /// Gets verbs for an extendee, for the compact representation of the component in design.
        /// </summary>
        /// <param name="bindingExtender">Binding extender.</param>
        /// <param name="extendee">The extendee (extended component).</param>
        /// <returns>Collection of desired verbs.</returns>
        [NotNull]
        public virtual DesignerVerbCollection GetExtendeeVerbs([NotNull] BindingExtender bindingExtender, [NotNull] IComponent extendee)
        {
            Always.RequiresNotNull(bindingExtender, nameof(bindingExtender));
            Always.RequiresNotNull(extendee, nameof(extendee));

            // The base designer offers no verbs for an extendee. Derived designers override this
            // method to add them.
            return new DesignerVerbCollection();
        }
    }
}
