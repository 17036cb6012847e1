/*
 * A list of field data whose indexer hides the base one and returns ProfilingFieldData by casting
 * each stored item.
 */
using System;

namespace CWProfiler
{
	public class ProfilingFieldDataCollection : ProfilingBaseDataCollection
	{
		public new ProfilingFieldData this[int index]
		{
			get
			{
				return (ProfilingFieldData)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public void Add(ProfilingFieldData value)
		{
			List.Add(value);
		}
	}
}
