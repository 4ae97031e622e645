/*
 * Multi-value converter that reports whether the live-binding extender behind a property is
 * online. The first time it sees a check box, it also ties that check box to the online state in
 * both directions. Convert resolves the designer's root model item and the extender name, then
 * wires the check box's Checked and Unchecked events to SetOnline and the singleton's
 * OnlineChanged event back to IsChecked. The check box's Tag holds the extender name, the root
 * item and the primary selection, which the event handlers read, and it also marks the check box
 * as already wired.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Windows.Design.Model;
using Microsoft.Windows.Design.PropertyEditing;
using BriviNex.BaseLib.LiveBinding;
using Microsoft.Windows.Design.Interaction;
using JetBrains.Annotations;
using BriviNex.BaseLib.Extensions.Internal;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal;
using BriviNex.BaseLib.Presentation.ComponentModel.Internal.Utilities;
using BriviNex.BaseLib.Presentation.Design.ComponentModel;
using BriviNex.BaseLib.Presentation.Design.LiveBinding;
using BriviNex.BaseLib.Presentation.Design.Utilities;

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Converter, for two property synchronization editors of live binding extenders.
    /// </summary>
    [BaseLib.Testing.Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    internal class PropertyValueToOnlineDesignConverter : IMultiValueConverter
    {
        /// <summary>
        /// Expects the PropertyValue in values[0] and optionally a CheckBox in values[1]. Fewer
        /// than two values, a non-designer surface, an unnamed extender or any exception give
        /// false, while a missing PropertyValue gives null.
        /// </summary>
        [CanBeNull]
        public object Convert([CanBeNull] object[] values, [CanBeNull] Type targetType,
            [CanBeNull] object parameter, [CanBeNull] CultureInfo culture)
        {
            try
            {
                #region Preconditions

                if (values == null)
                {
                    return false;
                }

                if (values.Length < 2)
                {
                    return false;
                }

                #endregion

                var propertyValue = values[0] as PropertyValue;
                if (propertyValue == null)
                {
                    return null;
                }

                // Root of the designer's primary selection, used to tell a design surface from the
                // toolbox and stored for later SetOnline calls.
                ModelItem modelItem = propertyValue.ParentProperty?.Context?.Items?.GetValue<Selection>()?.PrimarySelection?.Root;

                // If modelItem is null or it doesn't point to a <c>FrameworkElement</c>
                // then we are probably in the toolbox, abort fast. 
                if (!(modelItem?.GetCurrentValue() is FrameworkElement))
                {
                    return false;
                }

                BindingExtender bindingExtender = WpfDesignUtilities.FindInstance(propertyValue)
                    as BindingExtender;

                // The extender's name is the key for every IsOnline and SetOnline call below.
                string extenderName =
                    PresentationComponentModelUtilities.GetObjectName(bindingExtender);
                if (extenderName == null)
                {
                    return false;
                }

                var checkBox = values[1] as CheckBox;
                if (checkBox != null)
                {
                    // Throw away old attempts to support this feature (where Tag might be set)
                    if (checkBox.Tag == null)
                    {
                        // Set before the event handlers are attached, so this initial state does
                        // not itself trigger SetOnline.
                        checkBox.IsChecked =
                            LiveBindingDesignInstances.Current.IsOnline(extenderName);

                        // For updating the "Checked" property, need to know extender name and model item;
                        // but model item does not have a name, so it needs to be stored with the name together
                        checkBox.Tag = new KeyValuePair<string, KeyValuePair<ModelItem, ModelItem>>(
                            extenderName, new KeyValuePair<ModelItem, ModelItem>(modelItem,
                                propertyValue.ParentProperty?.Context?.Items?.GetValue<Selection>()?.PrimarySelection)
                            );

                        // Setting IsChecked later from the OnlineChanged handler raises these
                        // events again; the IsOnline checks in the handlers make that echo a no-op
                        // instead of a loop.
                        checkBox.Checked += CheckBox_Checked;
                        checkBox.Unchecked += CheckBox_Unchecked;
                        
                        // Bind for the time when something, which is different then the check box, changes this value
                        EventHandler<EventArgs> onlineChangedHandler = (sender, e) =>
                        {
                            checkBox.IsChecked =
                                LiveBindingDesignInstances.Current.IsOnline(extenderName);
                        };
                        LiveBindingDesignInstances.Current.OnlineChanged += onlineChangedHandler;

                        // Clean-up to avoid problems with events registered on singleton after loosing the reference
                        checkBox.Unloaded += (sender, e) =>
                        {
                            LiveBindingDesignInstances.Current.OnlineChanged -= onlineChangedHandler;
                        };
                        // Loaded again after an unload: the Tag keeps this method from wiring it anew, so the
                        // subscription starts again here, and the state missed meanwhile is read.
                        checkBox.Loaded += (sender, e) =>
                        {
                            // Removing first keeps a single subscription even if Loaded fires
                            // without a preceding Unloaded, since removing an absent handler does
                            // nothing.
                            LiveBindingDesignInstances.Current.OnlineChanged -= onlineChangedHandler;
                            LiveBindingDesignInstances.Current.OnlineChanged += onlineChangedHandler;
                            onlineChangedHandler(sender, e);
                        };
                    }                  
                }       

                // Returned on every call, wired or not, so later re-evaluations of the binding
                // still report the current state.
                return LiveBindingDesignInstances.Current.IsOnline(extenderName);
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// The online state changes through the check box handlers below rather than through this
        /// method.
        /// </summary>
        [CanBeNull]
        public object[] ConvertBack([CanBeNull] object value, [CanBeNull] Type[] targetTypes,
            [CanBeNull] object parameter, [CanBeNull] CultureInfo culture)
        {
            return DoNothingMultiValueConverter.DoNothing(targetTypes);
        }

        /// <summary>
        /// Takes the extender offline when the check box is cleared, using the name and items
        /// stored in Tag. It acts only while the extender is still online, and any failure resets
        /// the component-model design instances without rethrowing.
        /// </summary>
        private void CheckBox_Unchecked([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            try
            {
                if ((sender as CheckBox)?.Tag is KeyValuePair<string, KeyValuePair<ModelItem, ModelItem>> data)
                {
                    ModelItem currentModelItem = data.Value.Key;            
                    ModelItem primarySelectionItem = data.Value.Value;                            
                
                    if (currentModelItem != null && data.Key != null &&
                        LiveBindingDesignInstances.Current.IsOnline(data.Key))
                    {
                        LiveBindingDesignInstances.Current.SetOnline(currentModelItem, false, data.Key, primarySelectionItem);
                    }
                }
            }
            catch
            {
                ComponentModelDesignInstances.Current.ResetWithoutException();
            }
        }

        /// <summary>
        /// Mirror of CheckBox_Unchecked: brings the extender online only if it is not online yet,
        /// passing the root item and primary selection saved in Tag.
        /// </summary>
        private void CheckBox_Checked([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            try
            {
                if ((sender as CheckBox)?.Tag is KeyValuePair<string, KeyValuePair<ModelItem, ModelItem>> data)
                {
                    ModelItem currentModelItem = data.Value.Key;
                    ModelItem primarySelectionItem = data.Value.Value;   

                    if (currentModelItem != null && data.Key != null &&
                        !LiveBindingDesignInstances.Current.IsOnline(data.Key))
                    {
                        LiveBindingDesignInstances.Current.SetOnline(currentModelItem, true, data.Key, primarySelectionItem);
                    }
                }
            }
            catch
            {
                ComponentModelDesignInstances.Current.ResetWithoutException();
            }
        }
    }
}
