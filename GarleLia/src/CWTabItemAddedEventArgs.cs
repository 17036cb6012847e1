/*
 * Lets an add handler see the added object and its row, and veto the add.
 */
using System.Data;

namespace GarleLia
{
	public class CWTabItemAddedEventArgs
	{
		public object objectAdded;
		public DataRow row;
		/// <summary>
		/// Stays false unless a handler sets it to cancel the add.
		/// </summary>
		public bool abortAdd = false;

		public CWTabItemAddedEventArgs()
		{
		}

		public CWTabItemAddedEventArgs(object objectAdded, DataRow row)
		{
			this.objectAdded = objectAdded;
			this.row = row;
		}
	}
}
