/*
 * Carries one item action for one tab; a CWTabSet.Reload handler may clear Reload to keep that tab
 * from reloading.
 */
using System;

namespace GarleLia
{
	public class CWTabSetReloadEventArgs
	{
		public CWTabDropTreeData Item;
		public CWTabDropTreeDataActionType Action;
		public object Data;
		public CWTabBase Tab;
		/// <summary>
		/// Defaults to true, so the tab reloads unless a handler says otherwise.
		/// </summary>
		public bool Reload=true;

		public CWTabSetReloadEventArgs(){}
		public CWTabSetReloadEventArgs(CWTabDropTreeData Item,CWTabDropTreeDataActionType Action,object Data,CWTabBase Tab)
			{
			this.Item=Item;
			this.Action=Action;
			this.Data=Data;
			this.Tab=Tab;
			}
	}
}
