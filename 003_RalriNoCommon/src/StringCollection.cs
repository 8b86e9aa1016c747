namespace RalriNo.Common
{
	using System.Collections.Generic;

	/// <summary>
	/// A typed list of strings.
	/// </summary>
	public class StringCollection : List<string>
	{
	}
}
