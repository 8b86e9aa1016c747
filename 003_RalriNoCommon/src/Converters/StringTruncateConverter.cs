namespace RalriNo.Common.Converters
{
	using System;
	using System.Globalization;
	using System.Windows.Data;

	/// <summary>
	/// Converts a string of any length to a truncated string of a specific maximum legth.
	/// </summary>
	public class StringTruncateConverter : IValueConverter
	{
		/// <summary>
		/// Truncates strings which are longer than a given value.
		/// </summary>
		/// <param name="value">String to be truncated (string)</param>
		/// <param name="targetType">N/A</param>
		/// <param name="parameter">Maximum number of characters to allow in the string (integer)</param>
		/// <param name="culture">N/A</param>
		/// <returns>A string of a specified max length.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			int maxCharacters;
			
			// The parameter must not be null, and when it is an integer it must not be negative. A
			// non-integer parameter returns the value unchanged.
			if(Int32.TryParse(parameter.ToString(), out maxCharacters))
			{
				string returnValue = value == null ? null : value.ToString();

				// The suffix makes the result three characters longer than the limit: "abcdefgh"
				// with 5 gives "abcde...". Values that fit are returned as the original object,
				// not as a string.
				if (returnValue != null && returnValue.Length > maxCharacters)
				{
					// Truncate it and return it
					return returnValue.Substring(0, maxCharacters) + "...";
				}
			}

			// Return the value
			return value;
		}

		/// <summary>
		/// N/A
		/// </summary>
		/// <param name="value">N/A</param>
		/// <param name="targetType">N/A</param>
		/// <param name="parameter">N/A</param>
		/// <param name="culture">N/A</param>
		/// <returns>N/A</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// This converter works one way only.
			throw new NotImplementedException();
		}
	}
}
