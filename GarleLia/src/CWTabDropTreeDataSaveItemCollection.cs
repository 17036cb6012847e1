/*
 * A typed list of CWTabDropTreeDataSaveItem built on CollectionBase. Its members forward to the
 * inner list and raise no events. The indexer casts on read, so an object of another type stored
 * through the untyped IList view makes the getter throw.
 */
using System.Collections;
using System.Runtime.CompilerServices;

namespace GarleLia
{
	public class CWTabDropTreeDataSaveItemCollection : CollectionBase  
	{  
		public CWTabDropTreeDataSaveItem this[int index]   
		{   
			get  
			{  
				return ( (CWTabDropTreeDataSaveItem) (List[index]) );   
			}  
			set   
			{  
				List[index] = value;  
			}  
		}   

		public void Add(CWTabDropTreeDataSaveItem value)  
		{   
			List.Add(value);  
		}  

		public bool Contains(CWTabDropTreeDataSaveItem value)   
		{   
			return (List.Contains(value));   
		}  

		public int IndexOf(CWTabDropTreeDataSaveItem value)  
		{   
			return (List.IndexOf(value));   
		}  

		public void Insert(int index, CWTabDropTreeDataSaveItem value)   
		{   
			List.Insert(index, value);  
		}  

		public void Remove(CWTabDropTreeDataSaveItem value)   
		{   
			List.Remove(value);   
		}  
	}  
}
