namespace RalriNo.Common
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// Finds elements of a given type below or above an element in the visual tree.
	/// </summary>
	public static class VisualTreeExtensions
	{
		/// <summary>
		/// Gets the descendants of the element that are of type T, depth first.
		/// </summary>
		/// <typeparam name="T">The type of element to find.</typeparam>
		/// <param name="element">The element to search below.</param>
		/// <returns>The matching descendants.</returns>
		public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
		{
			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
			{
				var child = VisualTreeHelper.GetChild(element, i);

				if (child is T)
				{
					yield return (T)child;
				}

				foreach (var descendant in child.ChildrenOfType<T>())
				{
					yield return descendant;
				}
			}
		}

		/// <summary>
		/// Gets the first descendant of the element that is of type T.
		/// </summary>
		/// <typeparam name="T">The type of element to find.</typeparam>
		/// <param name="element">The element to search below.</param>
		/// <returns>The first matching descendant, or null.</returns>
		public static T ChildOfType<T>(this DependencyObject element) where T : DependencyObject
		{
			return element.ChildrenOfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Gets the nearest ancestor of the element that is of type T.
		/// </summary>
		/// <typeparam name="T">The type of element to find.</typeparam>
		/// <param name="element">The element to search above.</param>
		/// <returns>The nearest matching ancestor, or null.</returns>
		public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
		{
			var parent = VisualTreeHelper.GetParent(element);

			while (parent != null && !(parent is T))
			{
				parent = VisualTreeHelper.GetParent(parent);
			}

			return parent as T;
		}
	}
}
