/*
 * A typed list of CWImageComboBoxItem built on CollectionBase. It raises an After event when an
 * item is added, inserted, removed or replaced through these members, and passes the item and its
 * position. Members inherited from CollectionBase, such as Clear and RemoveAt, change the list
 * without raising any of these events. Handlers run after the list has already changed, so they
 * see the new contents.
 */
using System.Collections;
using System.Runtime.CompilerServices;
namespace GarleLia
{
	public class CWImageComboBoxItemCollection : CollectionBase  
	{  
		public CWImageComboBoxItem this[int index]   
		{   
			get  
			{  
				// The cast throws if an object of another type was stored through the untyped
				// IList view.
				return ( (CWImageComboBoxItem) (List[index]) );   
			}  
			set   
			{  
				List[index] = value; 
				if (AfterSet!=null) this.AfterSet(this,new CWImageComboBoxItemCollectionEventArgs(value,index));
			}  
		}   

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event CWImageComboBoxItemCollectionEventHandler AfterAdd;
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event CWImageComboBoxItemCollectionEventHandler AfterInsert;
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event CWImageComboBoxItemCollectionEventHandler AfterRemove;
		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event CWImageComboBoxItemCollectionEventHandler AfterSet;

		public void Add(CWImageComboBoxItem value)  
		{   
			List.Add(value); 
			// Add appends, so Count-1 is the new item's position; for example, the third item
			// added gets index 2.
			if (AfterAdd!=null) this.AfterAdd(this,new CWImageComboBoxItemCollectionEventArgs(value,List.Count-1));
		}  

		public bool Contains(CWImageComboBoxItem value)   
		{   
			return (List.Contains(value));   
		}  

		public int IndexOf(CWImageComboBoxItem value)  
		{   
			return (List.IndexOf(value));   
		}  

		public void Insert(int index, CWImageComboBoxItem value)   
		{   
			List.Insert(index, value); 
			if (AfterInsert!=null) this.AfterInsert(this,new CWImageComboBoxItemCollectionEventArgs(value,index));
		}  

		public void Remove(CWImageComboBoxItem value)   
		{   
			List.Remove(value);  
			// The position is not looked up before removal, so Index is always -1 here.
			if (AfterRemove!=null) this.AfterRemove(this,new CWImageComboBoxItemCollectionEventArgs(value,-1)); 
		}  

	}  

	/// <summary>
	/// Carries the affected item and its position; Index is -1 for removals.
	/// </summary>
	public class CWImageComboBoxItemCollectionEventArgs
	{
		public CWImageComboBoxItem Item;
		public int Index;
		public CWImageComboBoxItemCollectionEventArgs()
		{
		}
		public CWImageComboBoxItemCollectionEventArgs(CWImageComboBoxItem Item,int Index)
		{
			this.Item=Item;
			this.Index=Index;
		}
}
}
