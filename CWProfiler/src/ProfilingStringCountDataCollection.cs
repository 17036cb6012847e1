using System;

namespace CWProfiler
{
	public class ProfilingStringCountDataCollection : ProfilingBaseDataCollection
	{
		// Counts one more instance of Text: raises the count of its entry, or adds an entry with a count of 1
		public void AddInstance(string Text)
		{
			for (int Loop = 0; Loop < Count; Loop++)
			{
				ProfilingStringCountData Entry = (ProfilingStringCountData)List[Loop];
				if (Entry.Text == Text)
				{
					Entry.Count++;
					return;
				}
			}

			List.Add(new ProfilingStringCountData(Text));
		}
	}
}
