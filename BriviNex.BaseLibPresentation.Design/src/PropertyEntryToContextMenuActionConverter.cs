/*
 * Builds the flat list of context menu actions shown for a property entry. It finds the model item
 * the entry belongs to and runs a BindingContextMenuProvider against a context whose selection
 * holds that item. It then flattens the provider's menu tree into its visible actions. Having no
 * primary selection, or any failure, yields null instead of an exception, which keeps the designer
 * running.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Data;
using JetBrains.Annotations;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Interaction;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using BriviNex.BaseLib.Presentation.Design.Extensions;
using BriviNex.BaseLib.Presentation.Design.FxCop;
using BriviNex.BaseLib.Presentation.Design.LiveBinding;
using BriviNex.BaseLib.Presentation.Design.Utilities;
using BriviNex.BaseLib.Testing;
namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// PropertyEntry to context menu action converter.
    /// </summary>
    [Tester(
        "BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff"
    )]
    internal class PropertyEntryToContextMenuActionConverter : IValueConverter
    {
        public object Convert(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value is PropertyEntry propertyEntry)
                {
                    // Each step of this chain may be null; the owning item then stays unset, and
                    // the current selection of the entry's own context is used instead.
                    var modelItem = propertyEntry.ParentValue?.GetModelProperty()?.GetModelItem();
                    Selection selection;
                    EditingContext context;
                    if (modelItem != default)
                    {
                        // A one-item selection around the owning item, wrapped together with the
                        // entry's context, makes that item the primary selection the provider
                        // sees.
                        selection = new Selection(new[] { modelItem });
                        context = new SelectionEditingContext(propertyEntry.Context, selection);
                    }
                    else
                    {
                        context = propertyEntry.Context;
                        selection = context?.Items?.GetValue<Selection>();
                    }
                    // Without a primary selection there is nothing to build a menu for, and
                    // control falls through to the null at the end.
                    if (selection?.PrimarySelection != default)
                    {
                        Collection<MenuAction> result = null;
                        // Items is read only after Update has run against the chosen context, and
                        // the actions are copied into a new collection before the provider is
                        // disposed.
                        using (var contextMenuProvider = new BindingContextMenuProvider())
                        {
                            contextMenuProvider.Update(context);
                            if (contextMenuProvider.Items != null)
                            {
                                result = ConvertMenuToMenuAction(contextMenuProvider.Items);
                            }
                        }
                        return result;
                    }
                }
            }
            catch (Exception
                exception) // MUST not let an exception through, or the designer will fail!!
            {
                this.DebugFail(exception);
            }
            return default; // null
        }

        /// <summary>
        /// Flattens a menu tree depth-first while keeping order. Visible actions are added, and
        /// each group is replaced by its own flattened actions. Null entries, hidden actions and
        /// other menu kinds are dropped. For example, [A, group{B, hidden C}, D] gives [A, B, D].
        /// </summary>
        [NotNull]
        [SuppressMessage("ReSharper", "RedundantCast")]
        private ObservableCollection<MenuAction> ConvertMenuToMenuAction([NotNull] ObservableCollection<MenuBase> items)
        {
            var result = new ObservableCollection<MenuAction>();

            foreach (var item in items)
            {
                if (item == null)
                    continue;

                switch (item)
                {
                    case MenuAction menuAction:
                        if (!menuAction.Visible)
                            continue;
                        result.Add(menuAction);
                        break;
                    case MenuGroup menuGroup:
                    {
                        if (menuGroup.Items != null)
                        {
                            foreach (var subMenuAction in ConvertMenuToMenuAction(menuGroup.Items))
                            {
                                result.Add(subMenuAction);
                            }
                        }
                        break;
                    }
                }
            }

            return result;
        }

        public object ConvertBack(object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
