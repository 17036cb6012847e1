/*
 * Holds per-location charge figures for a booking, with one BookingLocationChargeData per location
 * and four slot-charge lists inside each. The sized collection constructor pre-fills locations,
 * and each location pre-fills only its Slots list. Totals and bulk rate changes work on those
 * lists.
 */
namespace Premises2009
{
	using System;

	public class BookingLocationChargeDataCollection : GarleLia.CWTabDropTreeDataCollection
	{
		public BookingLocationChargeDataCollection()
		{
		}

		/// <summary>
		/// Builds NumLocations entries, each with NumSlots empty slot charges, so a 3 by 4 call
		/// yields three locations of four slots.
		/// </summary>
		public BookingLocationChargeDataCollection(int NumLocations, int NumSlots)
		{
			for (int Loop = 0; Loop < NumLocations; Loop++)
			{
				Add(new BookingLocationChargeData(NumSlots));
			}
		}

		public BookingLocationChargeData this[int index]
		{
			get
			{
				return (BookingLocationChargeData)(this.List[index]);
			}
			set
			{
				this.List[index] = value;
			}
		}

		public void Add(BookingLocationChargeData value)
		{
			this.List.Add(value);
		}

		public bool Contains(BookingLocationChargeData value)
		{
			return this.List.Contains(value);
		}

		public int IndexOf(BookingLocationChargeData value)
		{
			return this.List.IndexOf(value);
		}

		public void Insert(int index, BookingLocationChargeData value)
		{
			this.List.Insert(index, value);
		}

		public void Remove(BookingLocationChargeData value)
		{
			this.List.Remove(value);
		}
	}

	public class BookingLocationChargeData : PremisesData
	{
		public LocationData Location;
		public BookingSlotChargeDataCollection Slots = new BookingSlotChargeDataCollection();
		public BookingSlotChargeDataCollection Supplements = new BookingSlotChargeDataCollection();
		public BookingSlotChargeDataCollection Deposits = new BookingSlotChargeDataCollection();
		public BookingSlotChargeDataCollection Retainers = new BookingSlotChargeDataCollection();

		public BookingLocationChargeData()
		{
		}

		/// <summary>
		/// Only Slots is pre-filled; Supplements, Deposits and Retainers start empty.
		/// </summary>
		public BookingLocationChargeData(int NumSlots)
		{
			for (int Loop = 0; Loop < NumSlots; Loop++)
			{
				Slots.Add(new BookingSlotChargeData());
			}
		}

		/// <summary>
		/// Sums Slots and Supplements rates only and leaves Deposits and Retainers out, so slots of
		/// 10 and 20 with a supplement of 5 give 35.
		/// </summary>
		public double GetTotal()
		{
			double Value = 0;

			for (int Loop = 0; Loop < Slots.Count; Loop++)
			{
				Value += Slots[Loop].Rate;
			}
			for (int Loop = 0; Loop < Supplements.Count; Loop++)
			{
				Value += Supplements[Loop].Rate;
			}

			return Value;
		}

		/// <summary>
		/// Overwrites only Slots rates; supplements keep their own values.
		/// </summary>
		public void SetAll(double value)
		{
			for (int Loop = 0; Loop < Slots.Count; Loop++)
			{
				Slots[Loop].Rate = value;
			}
		}
	}
}
