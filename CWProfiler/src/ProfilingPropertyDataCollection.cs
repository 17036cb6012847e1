/*
 * A list of property data that takes items only through a typed Add.
 */
using System;

namespace CWProfiler
{
	public class ProfilingPropertyDataCollection : ProfilingBaseDataCollection
	{
		public void Add(ProfilingPropertyData value)
		{
			List.Add(value);
		}
	}
}
