/*
 * Holds a time period with a colour and an Invalid flag, plus a typed list over CollectionBase
 * that casts its entries back to CWTimeRange.
 */
using System;
using System.Drawing;

namespace GarleLia
{
	public class CWTimeRange
		{
		public TimeSpan StartTime=new TimeSpan(0,0,0);						//Stores the starting time of the period
		/// <summary>
		/// By default a range covers the whole day, from 0:00:00 to 23:59:59.
		/// </summary>
		public TimeSpan EndTime=new TimeSpan(23,59,59);						//Stores the ending time of the period
		public Color RangeColor=Color.Red;				//What color should this range be drawn with if it is invalid
		public bool Invalid=true;						//What should the item look like when outside the set?   False = red means not allowed.  true means white text will be used to display despite the back color
		public CWTimeRange(){}
		public CWTimeRange(TimeSpan StartTime,TimeSpan EndTime)
			{
			this.StartTime=StartTime;
			this.EndTime=EndTime;
			}
		}

	public class CWTimeRangeCollection : System.Collections.CollectionBase
	{
		//Indexer
		public CWTimeRange this[int index]
			{
			get 
				{
				return (CWTimeRange)List[index];
				}
			set 
				{
				List[index]=value;
				}
			}
		public void Add(CWTimeRange value)
			{
			List.Add(value);
			}

		public bool Contains(CWTimeRange value)
			{
			return List.Contains(value);
			}
		public int IndexOf(CWTimeRange value)
			{
			return List.IndexOf(value);
			}
		public void Insert(int index, CWTimeRange value)
			{
			List.Insert(index,value);
			}
		public void Remove(CWTimeRange value)
			{
			List.Remove(value);
			}




	}
}
