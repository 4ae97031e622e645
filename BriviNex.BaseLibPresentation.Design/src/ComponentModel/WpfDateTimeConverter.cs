using System;
using System.ComponentModel;
using System.Globalization;

namespace BriviNex.BaseLib.Presentation.Design.ComponentModel
{
    /// <summary>
    /// Converts DateTime values for the WPF designer's property grid. The text goes into XAML, which is read
    /// culture-independently, so values are written in the round-trip form (full precision, with the kind);
    /// any form the current culture reads is accepted back.
    /// </summary>
    public class WpfDateTimeConverter : DateTimeConverter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text && DateTime.TryParseExact(text.Trim(), "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var dateTime))
                return dateTime;
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is DateTime dateTime)
                return dateTime.ToString("o", CultureInfo.InvariantCulture);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
