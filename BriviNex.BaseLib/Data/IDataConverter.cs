using System.Globalization;
using JetBrains.Annotations;

namespace BriviNex.BaseLib.Data
{
    /// <summary>
    /// Converts a bound value in each direction.
    /// </summary>
    public interface IDataConverter
    {
        /// <summary>
        /// Converts a value coming from the binding source.
        /// </summary>
        [CanBeNull]
        object Convert([CanBeNull] object value, [CanBeNull] object parameter, [NotNull] CultureInfo culture);

        /// <summary>
        /// Converts a value coming from the binding target back.
        /// </summary>
        [CanBeNull]
        object ConvertBack([CanBeNull] object value, [CanBeNull] object parameter, [NotNull] CultureInfo culture);
    }
}
