/*
 * Value converter from a Type to a bitmap of the image associated with that type, taken through
 * GetImageOf and handed to an image converter.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using JetBrains.Annotations;
using BriviNex.BaseLib.Extensions.Internal;

namespace BriviNex.BaseLib.Presentation.Design {
    /// <summary>
    /// Conversion <see cref="Type"/> to <see cref="System.Windows.Media.Imaging.BitmapSource"/>.
    /// </summary>
    [BaseLib.Testing.Tester("BriviNex.UnitTestLib.Testers.DefaultCtorTester, BriviNex.UnitTestLib, Version=5.54.1311.1, Culture=neutral, PublicKeyToken=c45dd07c296c13ff")]
    internal class TypeToBitmapSourceConverter : IValueConverter
    {
        public object Convert(
            object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] CultureInfo culture)
        {
            // A non-Type value, null included, passes null to the image converter; a new image
            // converter is created on every call.
            return new ImageToBitmapSourceConverter().Convert((value as Type)?.GetImageOf(), targetType, parameter, culture);
        }

        public object ConvertBack(
            object value, [CanBeNull] Type targetType, object parameter,
            [CanBeNull] CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
