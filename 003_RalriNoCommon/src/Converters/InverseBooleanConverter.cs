namespace RalriNo.Common.Converters
{
	using System;
	using System.Globalization;
	using System.Windows.Data;

	/// <summary>
	/// Inverts a boolean value.
	/// </summary>
	public class InverseBooleanConverter : IValueConverter
	{
		/// <summary>
		/// Converts inverts the boolean value.
		/// </summary>
		/// <param name="value">Should be a boolean value.</param>
		/// <param name="targetType">N/A.</param>
		/// <param name="parameter">If value is not a boolean, this value is used in its place, if it is a boolean.</param>
		/// <param name="culture">N/A.</param>
		/// <returns>Inverse of the boolean value passed in.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var invertedValue = InvertValue(value);
			// The parameter is a fallback used only when the value does not parse as a boolean. A
			// null value with "False" gives true. The result is null if neither parses.
			if (invertedValue == null) invertedValue = InvertValue(parameter);
			return invertedValue;
		}

		/// <summary>
		/// Converts inverts the boolean value.
		/// </summary>
		/// <param name="value">Should be a boolean value.</param>
		/// <param name="targetType">N/A.</param>
		/// <param name="parameter">If value is not a boolean, this value is used in its place, if it is a boolean.</param>
		/// <param name="culture">N/A.</param>
		/// <returns>Inverse of the boolean value passed in.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Inversion is its own inverse, so ConvertBack repeats Convert.
			var invertedValue = InvertValue(value);
			if (invertedValue == null) invertedValue = InvertValue(parameter);
			return invertedValue;
		}

		/// <summary>
		/// Inverts a value or returns null.
		/// </summary>
		/// <param name="value">The value to check.</param>
		/// <returns>Inverse value.</returns>
		private static bool? InvertValue(object value)
		{
			// Null or an empty string gives null rather than a boolean.
			if (value != null && !string.IsNullOrEmpty(value.ToString()))
			{
				bool booleanValue;

				// Parsing works on the text form, so "True" and "false" are accepted regardless of
				// case, while "1" or "yes" are not.
				if (Boolean.TryParse(value.ToString(), out booleanValue))
				{
					return !booleanValue;
				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;
			}
		}
	}
}
