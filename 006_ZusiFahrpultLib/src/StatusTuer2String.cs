using System.Globalization;
using System.Windows.Data;

#pragma warning disable CS8614 // Nullability von Referenztypen im Typ des Parameters entspricht nicht dem implizit implementierten Member.
#pragma warning disable CS8616 // Nullability von Referenztypen in einer Initialisierung des Verweistyps entspricht nicht dem implizit implementierten Member.

namespace ZusiFahrpultLib
{
    /// <summary>
    /// Konvertiert den Statuswert in Text.
    /// </summary>
    [ValueConversion(typeof(StatusTuer), typeof(string))]
    public class StatusTuer2String : IValueConverter
    {
        /// <summary>
        /// Konvertiert den Statuswert in Text.
        /// </summary>
        /// <param name="value">WPF-Datenwert</param>
        /// <param name="targetType">Datentyp, in den der Datenwert konvertiert wird</param>
        /// <param name="parameter">Converter-Parameter</param>
        /// <param name="culture">aktuelle Kultureinstellung</param>
        /// <returns>ausgelesener Wert als formatierter Text</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws when the bound value is null or not a StatusTuer, for
            // example while the binding source is not yet set.
            var st = (StatusTuer)value;

            // Reuses the same mapping as the data class, so panel text and code stay in step;
            // unknown codes become "--".
            return Tueren.StatusTuer2String(st);
        }

        /// <summary>
        /// Die Rückkonvertierung wird nicht unterstützt.
        /// </summary>
        /// <param name="value">WPF-Datenwert</param>
        /// <param name="targetType">Datentyp, in den der Datenwert konvertiert wird</param>
        /// <param name="parameter">Converter-Parameter</param>
        /// <param name="culture">aktuelle Kultureinstellung</param>
        /// <returns>keine Rückgabe</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
