namespace RalriNo.Common.Converters
{
	using System;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;

	/// <summary>
	/// Converts null objects to Visible/Collapsed states.
	/// </summary>
	public class NullToVisibilityConverter : IValueConverter
	{
		/// <summary>
		/// Converts a source value of null to Visibility.Collapsed (If the parameter is not specified or not 
		/// inverse). Converts source values of null to Visibility.Visible (if parameter == inverse). Converts source
		/// values which are not null to Visibility.Visible (if parameter is not specified or not inverse). Conversely
		/// provides Visibility.Collapsed for non-null values (if parameter == inverse).
		/// </summary>
		/// <param name="value">source value.</param>
		/// <param name="targetType">N/A.</param>
		/// <param name="parameter">inverse or null.</param>
		/// <param name="culture">N/A.</param>
		/// <returns>visibility value.</returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// With no parameter, null gives Collapsed. "inverse" in any case gives the reverse.
			// Any other parameter always gives Collapsed, whatever the value.
			if (parameter == null)
			{
				return value == null ? Visibility.Collapsed : Visibility.Visible;
			}
			else if (parameter.ToString().ToLower() == "inverse")
			{
				return value == null ? Visibility.Visible : Visibility.Collapsed;
			}
			else
				return Visibility.Collapsed;
		}

		/// <summary>
		/// N/A.
		/// </summary>
		/// <param name="value">N/A.</param>
		/// <param name="targetType">N/A.</param>
		/// <param name="parameter">N/A.</param>
		/// <param name="culture">N/A.</param>
		/// <returns>N/A.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// This converter works one way only.
			throw new NotImplementedException();
		}
	}
}
