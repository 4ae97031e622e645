using System;
using System.Windows.Data;
using JetBrains.Annotations;
// ReSharper disable RedundantNameQualifier

namespace BriviNex.BaseLib.Presentation.Design
{
    /// <summary>
    /// Multi-value converter that does nothing.
    /// This is useful if there is a target to which we wish to bind only in one direction.
    /// </summary>
    [BriviNex.BaseLib.Testing.Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    public class DoNothingMultiValueConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts source values to a value for the binding target.
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the MultiBinding produces. The value DependencyProperty.UnsetValue indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        [CanBeNull]
        public object Convert([CanBeNull] object[] values, [CanBeNull] Type targetType, [CanBeNull] object parameter, [CanBeNull] System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        [CanBeNull]
        public object[] ConvertBack([CanBeNull] object value, [CanBeNull] Type[] targetTypes, [CanBeNull] object parameter, [CanBeNull] System.Globalization.CultureInfo culture)
        {
            // A null types array gives a null result instead of an empty array.
            if (targetTypes == null)
                return null;
            // Returns one DoNothing value per target type, so no source binding of the
            // MultiBinding is updated.
            return DoNothing(targetTypes);
        }

        /// <summary>
        /// Creates an array of objects that represent "Do nothing" values for bindings.
        /// </summary>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <returns>
        /// An array of "Do nothing" object.
        /// </returns>
        [CanBeNull]
        public static object[] DoNothing([CanBeNull] Type[] targetTypes)
        {
            // The array length always equals the number of target types; zero types give an empty
            // array.
            if (targetTypes == null)
                return null;
            int targetTypesLength = targetTypes.Length;
            object[] values = new object[targetTypesLength];
            for (int i = 0; i < targetTypesLength; i++)
                values[i] = Binding.DoNothing;
            return values;
        }
    }
}
