namespace RalriNo.Common
{
	using System.Collections.Generic;

	/// <summary>
	/// A typed list of objects.
	/// </summary>
	public class ObjectCollection : List<object>
	{
	}
}
