/*
 * The view options of one side-bar tab, in the order the tab's combo lists them.
 */
using System.Collections;

namespace GarleLia
{
	public class CWTabDropTreeOptionCollection : CollectionBase
	{
		public CWTabDropTreeOption this[int index]
		{
			get { return (CWTabDropTreeOption)List[index]; }
		}

		public void Add(CWTabDropTreeOption value)
		{
			List.Add(value);
		}
	}
}
