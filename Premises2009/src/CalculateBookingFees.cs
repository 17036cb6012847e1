/*
 * Works out what a booking costs, per location and per quarter-hour slot, from the program-wide
 * list of location charges. Execute builds a BookingCharges grid of locations by slots and passes
 * it through stages in a set order: single-location Rate and Period charges, then Rate and Period
 * charges that bind several locations together, then surcharges, then daily minimums and maximums,
 * and last deposits and retainers. Each stage reads the slot rates and priorities left by the
 * stages before it, so the order matters. ChargeSummaryRangeDataCollection is a typed list over an
 * inherited store.
 */
namespace Premises2009
{
	using System;

	/// <summary>
	/// Each member casts to or from ChargeSummaryRangeData around the inherited List, so reading an
	/// index that holds another type throws InvalidCastException.
	/// </summary>
	public class ChargeSummaryRangeDataCollection : GarleLia.CWTabDropTreeDataCollection
	{
		public ChargeSummaryRangeData this[int index]
		{
			get
			{
				return (ChargeSummaryRangeData)(this.List[index]);
			}
			set
			{
				this.List[index] = value;
			}
		}

		public void Add(ChargeSummaryRangeData value)
		{
			this.List.Add(value);
		}

		public bool Contains(ChargeSummaryRangeData value)
		{
			return this.List.Contains(value);
		}

		public int IndexOf(ChargeSummaryRangeData value)
		{
			return this.List.IndexOf(value);
		}

		public void Insert(int index, ChargeSummaryRangeData value)
		{
			this.List.Insert(index, value);
		}

		public void Remove(ChargeSummaryRangeData value)
		{
			this.List.Remove(value);
		}
	}

	public class CalculateBookingFees
	{
		/// <summary>
		/// Returns null when the booking has no locations, otherwise the filled grid. Each priority
		/// loop runs from 9 down to 0, and a charge only claims a slot whose recorded priority is
		/// not above its own. A slot taken at a higher priority therefore stays with it, and lower
		/// priorities only fill what is left. Rate charges are split into quarters: a Charge of 20
		/// gives 5 per slot, with the undivided 20 kept as BaseRate.
		/// </summary>
		public static BookingCharges Execute(BookingData booking)
		{
			if (booking.Customer != null)
			{
				CustomerClassData ClassD = booking.Customer.Class;
			}

			// Suppose the start is quarter 36 and the end is quarter 44. Then QuarterEnd is 43
			// (inclusive) and NumSlots is 8. Rule windows are later shifted by QuarterStart into
			// the same 0-based slot numbering.
			int QuarterStart = LocationChargeData.GetQuarterFromTime(booking.BookingStart.TimeOfDay);
			int QuarterEnd = LocationChargeData.GetQuarterFromTime(booking.BookingEnd.TimeOfDay) - 1;

			int NumSlots = (QuarterEnd + 1) - QuarterStart;

			int NumLocations = booking.Locations.Count;

			if (NumLocations == 0)
				return null;

			BookingCharges BC = new BookingCharges(NumLocations, NumSlots);
			// The high starting rate lets any real Rate charge pass the 'Charge < SlotD.Rate' test
			// the first time it reaches a slot.
			BC.SetAll(1000000);

			// NoCharge customers return before any rule is applied, including surcharges, deposits
			// and retainers.
			if ((booking.Customer != null) && (booking.Customer.NoCharge))
			{
				BC.SetAll(0, true);
				return BC;
			}

			// Ok, let's get to duty!

			for (int LocationIndex = 0; LocationIndex < NumLocations; LocationIndex++)
			{
				// Links each grid row to its booking location so later Contains checks against a
				// charge's location list can match by row.
				BC.Locations[LocationIndex].Location = booking.Locations[LocationIndex];
			}

			// We initialize the slots to a very high rate.
			// Then we set each slot to a location charge if it's less than that.
			for (int Priority = 9; Priority >= 0; Priority--)
			{
				for (int ChargeIndex = 0; ChargeIndex < MainForm.DataSystem.LocationCharges.Count; ChargeIndex++)
				{
					LocationChargeData CD = MainForm.DataSystem.LocationCharges[ChargeIndex];
					// Only non-AND Rate charges of the current priority are handled here; AND
					// charges wait for the later loop, once every single-location rate is settled.
					if ((CD.RateType == LocationChargeType.Rate) && (CD.Priority == Priority) && (!CD.LocationsAND))
					{
						int RateStart = 0;
						int RateEnd = 0;
						if (CD.GetRateTimeSlots(booking, ref RateStart, ref RateEnd))
						{
							// Converts the rule's inclusive quarter window to booking slot
							// indices. Parts outside 0..NumSlots-1 are skipped by the bounds test
							// below rather than clamped.
							RateStart -= QuarterStart;
							RateEnd -= QuarterStart;

							double Charge = CD.Charge / 4;

							// A rule with a location list applies only to those locations that are
							// in the booking, since IndexOf gives -1 for others. An empty list
							// applies to every booking location.
							if (CD.Locations.Count > 0)
							{
								for (int LocIndex = 0; LocIndex < CD.Locations.Count; LocIndex++)
								{
									int Index = booking.Locations.IndexOf(CD.Locations[LocIndex]);

									if (Index > -1)
									{
										for (int Loop = RateStart; Loop <= RateEnd; Loop++)
										{
											if ((Loop >= 0) && (Loop < NumSlots))
											{
												BookingSlotChargeData SlotD = BC.Locations[Index].Slots[Loop];

												// Takes the slot when this priority is at least the
												// slot's and the quarter rate is cheaper. Among
												// equal priorities the lowest rate wins; on a tie
												// the charge found first keeps the slot.
												if (((Priority > SlotD.Priority) || (Priority >= SlotD.Priority)) && (Charge < SlotD.Rate))
												{
													SlotD.BaseCharge = CD;
													SlotD.Priority = Priority;
													SlotD.BaseRate = CD.Charge;

													SlotD.Rate = Charge;
												}
											}
										}
									}
								}
							}
							else
							{
								for (int Index = 0; Index < booking.Locations.Count; Index++)
								{
									for (int Loop = RateStart; Loop <= RateEnd; Loop++)
									{
										if ((Loop >= 0) && (Loop < NumSlots))
										{
											BookingSlotChargeData SlotD = BC.Locations[Index].Slots[Loop];

											if (((Priority > SlotD.Priority) || (Priority >= SlotD.Priority)) && (Charge < SlotD.Rate))
											{
												SlotD.BaseCharge = CD;
												SlotD.Priority = Priority;
												SlotD.BaseRate = CD.Charge;

												SlotD.Rate = Charge;
											}
										}
									}
								}
							}
						}
					}
				}

				// Second pass - sum up the totals and set slots if a flat rate is more than the times summable.

				for (int Index = 0; Index < BC.Locations.Count; Index++)
				{
					// Period charges of this priority are weighed, one location at a time, against
					// that location's total after this priority's Rate charges.
					double CurrentTotal = BC.Locations[Index].GetTotal();
					double CheapestFlatRate = double.MaxValue;

					LocationChargeData CheapestLocationCharge = null;

					for (int ChargeIndex = 0; ChargeIndex < MainForm.DataSystem.LocationCharges.Count; ChargeIndex++)
					{
						LocationChargeData CD = MainForm.DataSystem.LocationCharges[ChargeIndex];
						if ((CD.RateType == LocationChargeType.Period) && (CD.Priority == Priority) && (!CD.LocationsAND))
						{
							if ((CD.Locations.Count == 0) || CD.Locations.Contains(BC.Locations[Index].Location))
							{
								// TotalCharges is what the location would cost with this flat
								// charge: the flat amount, plus every slot outside its window,
								// plus slots inside it held at a higher priority, which it can't
								// replace. Example: 8 slots at 5 each (total 40) at this priority
								// and a flat 30 covering all of them gives 30, which beats 40.
								double TotalCharges = CD.Charge;

								int RateStart = 0;
								int RateEnd = 0;

								if (CD.GetRateTimeSlots(booking, ref RateStart, ref RateEnd))
								{
									RateStart -= QuarterStart;
									RateEnd -= QuarterStart;

									for (int SlotIndex = 0; SlotIndex < NumSlots; SlotIndex++)
									{
										BookingSlotChargeData SlotD = BC.Locations[Index].Slots[SlotIndex];

										if ((SlotIndex >= RateStart) && (SlotIndex <= RateEnd))
										{
											if (CD.Priority < SlotD.Priority)
											{
												TotalCharges += SlotD.Rate;
											}
										}
										else
										{
											TotalCharges += SlotD.Rate;
										}
									}

									// A flat charge is kept only if it is strictly cheaper than
									// the current total and than any earlier candidate.
									if ((TotalCharges < CurrentTotal) && (TotalCharges < CheapestFlatRate))
									{
										CheapestFlatRate = TotalCharges;
										CheapestLocationCharge = CD;
									}
								}
							}
						}
					}

					if (CheapestLocationCharge != null)
					{
						int RateStart = 0;
						int RateEnd = 0;

						CheapestLocationCharge.GetRateTimeSlots(booking, ref RateStart, ref RateEnd);

						RateStart -= QuarterStart;
						RateEnd -= QuarterStart;

						// The flat amount goes on the first replaceable slot in the window and the
						// other replaced slots are set to 0, so the slot rates still add up to the
						// chosen total. In the example, slot 0 becomes 30 and slots 1 to 7 become
						// 0.
						bool First = true;

						for (int SlotIndex = 0; SlotIndex < NumSlots; SlotIndex++)
						{
							if ((SlotIndex >= RateStart) && (SlotIndex <= RateEnd))
							{
								BookingSlotChargeData SlotD = BC.Locations[Index].Slots[SlotIndex];

								if (CheapestLocationCharge.Priority >= SlotD.Priority)
								{
									SlotD.Priority = CheapestLocationCharge.Priority;
									if (First)
									{
										SlotD.Rate = CheapestLocationCharge.Charge;
										First = false;
									}
									else
									{
										SlotD.Rate = 0;
									}

									SlotD.BaseCharge = CheapestLocationCharge;
									SlotD.BaseRate = CheapestLocationCharge.Charge;
								}
							}
						}
					}
				}
			}
			// Now we have to do the locations ANDed together.
			for (int Priority = 9; Priority >= 0; Priority--)
			{
				for (int ChargeIndex = 0; ChargeIndex < MainForm.DataSystem.LocationCharges.Count; ChargeIndex++)
				{
					LocationChargeData CD = MainForm.DataSystem.LocationCharges[ChargeIndex];
					if ((CD.RateType == LocationChargeType.Rate) && (CD.Priority == Priority) && (CD.LocationsAND))
					{
						int RateStart = 0;
						int RateEnd = 0;
						if (CD.GetRateTimeSlots(booking, ref RateStart, ref RateEnd))
						{
							RateStart -= QuarterStart;
							RateEnd -= QuarterStart;

							double Charge = CD.Charge / 4;

							for (int Loop = RateStart; Loop <= RateEnd; Loop++)
							{
								if ((Loop >= 0) && (Loop < NumSlots))
								{
									// For this one quarter, compares two sums over the listed
									// locations. The first is their current rates. The second is
									// the combined quarter charge plus the rates of any of those
									// slots held at a higher priority, which keep their own rate.
									// Example: two rooms at 5 each (10) against a combined charge
									// of 32 gives 8, which wins.
									double TotalLocationRatesWithPriority = 0;
									double TotalDefaulted = Charge;

									for (int LocIndex = 0; LocIndex < CD.Locations.Count; LocIndex++)
									{
										int Index = booking.Locations.IndexOf(CD.Locations[LocIndex]);
										if (Index > -1)
										{
											BookingSlotChargeData SlotD = BC.Locations[Index].Slots[Loop];

											if (CD.Priority >= SlotD.Priority)
											{
												TotalLocationRatesWithPriority += SlotD.Rate;
											}
											else
											{
												TotalLocationRatesWithPriority += SlotD.Rate;
												TotalDefaulted += SlotD.Rate;
											}
										}
									}

									if (TotalDefaulted < TotalLocationRatesWithPriority)
									{
										// Reset all the values for the locations.

										bool First = true;

										for (int LocIndex = 0; LocIndex < CD.Locations.Count; LocIndex++)
										{
											int Index = booking.Locations.IndexOf(CD.Locations[LocIndex]);

											if (Index > -1)
											{
												BookingSlotChargeData SlotD = BC.Locations[Index].Slots[Loop];

												if (CD.Priority >= SlotD.Priority)
												{
													SlotD.BaseCharge = CD;
													SlotD.Priority = CD.Priority;
													SlotD.BaseRate = CD.Charge;

													if (First)
													{
														SlotD.Rate = Charge;
														First = false;
													}
													else
													{
														SlotD.Rate = 0;
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}

				// And now the ANDed period charges.

				double CheapestFlatRate = 999999;

				// At most one AND period charge is chosen per priority for the whole booking, not
				// per location, and it must also come under CheapestFlatRate's starting ceiling.
				LocationChargeData CheapestLocationCharge = null;

				for (int ChargeIndex = 0; ChargeIndex < MainForm.DataSystem.LocationCharges.Count; ChargeIndex++)
				{
					LocationChargeData CD = MainForm.DataSystem.LocationCharges[ChargeIndex];
					if ((CD.RateType == LocationChargeType.Period) && (CD.Priority == Priority) && (CD.LocationsAND))
					{
						// ExistingCharges sums every slot of the charge's booked locations;
						// TotalCharges counts them as in the single-location period test. If the
						// rule's window doesn't match the booking, ExistingCharges stays 0, so a
						// non-negative charge can't pass the test below.
						double TotalCharges = CD.Charge;

						double ExistingCharges = 0;

						int RateStart = 0;
						int RateEnd = 0;

						if (CD.GetRateTimeSlots(booking, ref RateStart, ref RateEnd))
						{
							RateStart -= QuarterStart;
							RateEnd -= QuarterStart;

							for (int SlotIndex = 0; SlotIndex < NumSlots; SlotIndex++)
							{
								for (int LocIndex = 0; LocIndex < CD.Locations.Count; LocIndex++)
								{
									int Index = booking.Locations.IndexOf(CD.Locations[LocIndex]);
									if (Index > -1)
									{
										BookingSlotChargeData SlotD = BC.Locations[Index].Slots[SlotIndex];

										ExistingCharges += SlotD.Rate;
										if ((SlotIndex >= RateStart) && (SlotIndex <= RateEnd))
										{
											if (CD.Priority < SlotD.Priority)
											{
												TotalCharges += SlotD.Rate;
											}
										}
										else
										{
											TotalCharges += SlotD.Rate;
										}
									}
								}
							}
						}
						if ((TotalCharges < ExistingCharges) && (TotalCharges < CheapestFlatRate))
						{
							CheapestFlatRate = TotalCharges;
							CheapestLocationCharge = CD;
						}
					}
				}
				if (CheapestLocationCharge != null)
				{
					int RateStart = 0;
					int RateEnd = 0;

					CheapestLocationCharge.GetRateTimeSlots(booking, ref RateStart, ref RateEnd);

					RateStart -= QuarterStart;
					RateEnd -= QuarterStart;

					// First is set once, outside both loops, so one slot across all the listed
					// locations carries the flat amount and every other replaced slot becomes 0.
					bool First = true;

					for (int SlotIndex = 0; SlotIndex < NumSlots; SlotIndex++)
					{
						for (int LocIndex = 0; LocIndex < CheapestLocationCharge.Locations.Count; LocIndex++)
						{
							int Index = booking.Locations.IndexOf(CheapestLocationCharge.Locations[LocIndex]);

							if (Index > -1)
							{
								if ((SlotIndex >= RateStart) && (SlotIndex <= RateEnd))
								{
									BookingSlotChargeData SlotD = BC.Locations[Index].Slots[SlotIndex];

									if (CheapestLocationCharge.Priority >= SlotD.Priority)
									{
										SlotD.Priority = CheapestLocationCharge.Priority;
										if (First)
										{
											SlotD.Rate = CheapestLocationCharge.Charge;
											First = false;
										}
										else
										{
											SlotD.Rate = 0;
										}

										SlotD.BaseCharge = CheapestLocationCharge;
										SlotD.BaseRate = CheapestLocationCharge.Charge;
									}
								}
							}
						}
					}
				}
			}

			// And finally, the supplemental charges.
			// These don't interact with normal rates or priorities, but just sits on
			// top of each one.
			for (int ChargeIndex = 0; ChargeIndex < MainForm.DataSystem.LocationCharges.Count; ChargeIndex++)
			{
				LocationChargeData CD = MainForm.DataSystem.LocationCharges[ChargeIndex];
				if (CD.RateType == LocationChargeType.Surcharge)
				{
					int RateStart = 0;
					int RateEnd = 0;

					if (CD.GetRateTimeSlots(booking, ref RateStart, ref RateEnd))
					{
						// Unlike the earlier stages, the window is clamped to the booking so the
						// slot loop can index directly.
						RateStart -= QuarterStart;
						if (RateStart < 0)
							RateStart = 0;
						RateEnd -= QuarterStart;
						if (RateEnd >= NumSlots)
							RateEnd = NumSlots - 1;

						for (int LocationIndex = 0; LocationIndex < BC.Locations.Count; LocationIndex++)
						{
							if ((CD.Locations.Count == 0) || (CD.Locations.Contains(BC.Locations[LocationIndex].Location)))
							{
								for (int SlotIndex = RateStart; SlotIndex <= RateEnd; SlotIndex++)
								{
									BookingSlotChargeData SlotD = BC.Locations[LocationIndex].Slots[SlotIndex];
									// Surcharges attach only to slots not held at a higher
									// priority. They are stored as separate supplements, leaving
									// the slot's own rate unchanged. A percentage scales the
									// slot's current rate: 10 percent on a slot of 5 adds 0.5, and
									// on a slot zeroed by a flat charge it adds 0.
									if (SlotD.Priority <= CD.Priority)
									{
										double Charge = CD.Charge / 4;
										if (CD.ChargeIsPercent)
										{
											Charge = SlotD.Rate * CD.Charge / 100;
										}
										SlotD.Supplements.Add(new BookingSlotChargeData(CD, CD.Priority, Charge, SlotD.Rate));
									}
								}
							}
						}
					}
				}
			}
            
            // Min and Max charges are the final charge in the day and apply to the
			// whole day, so it's not connected to the time slots.
			// Note that Min/Max don't interact with the two location types (ie if two Min locations are set,
			// the cheaper one only applies), though they count the results of all OTHER calculations.
			// If you really need this, just make two location charges, one for each location and set
			// the cheaper one to a higher priority.
			for (int LocationIndex = 0; LocationIndex < BC.Locations.Count; LocationIndex++)
			{
				BookingLocationChargeData BCD = BC.Locations[LocationIndex];
				LocationChargeData MinLocationD = null;
				LocationChargeData MaxLocationD = null;
				// After the first match, a later candidate replaces it only at the same priority
				// and with a larger Charge. The result is the largest minimum, and likewise the
				// largest maximum, at the highest priority that applies to this location.
				for (int Priority = 9; Priority >= 0; Priority--)
				{
					for (int ChargeIndex = 0; ChargeIndex < MainForm.DataSystem.LocationCharges.Count; ChargeIndex++)
					{
						LocationChargeData CD = MainForm.DataSystem.LocationCharges[ChargeIndex];
						if ((CD.RateType == LocationChargeType.Minimum) || (CD.RateType == LocationChargeType.Maximum))
						{
							if (CD.Priority == Priority)
							{
								int RateStart = 0;
								int RateEnd = 0;

								if (CD.GetRateTimeSlots(booking, ref RateStart, ref RateEnd))
								{
									RateStart -= QuarterStart;
									RateEnd -= QuarterStart;

									// A rule counts only if its window overlaps the booking's
									// slots at all.
									if ((RateStart < NumSlots) && (RateEnd > -1))
									{
										// Include *all* locations if location list is empty
										if (CD.Locations.Count == 0 || CD.Locations.Contains(BCD.Location))
										{
											if (CD.RateType == LocationChargeType.Minimum)
											{
												if (MinLocationD == null)
												{
													MinLocationD = CD;
												}
												else
												{
													if ((CD.Charge > MinLocationD.Charge) && (CD.Priority >= MinLocationD.Priority))
														MinLocationD = CD;
												}
											}
											else
											{
												if (MaxLocationD == null)
												{
													MaxLocationD = CD;
												}
												else
												{
													if ((CD.Charge > MaxLocationD.Charge) && (CD.Priority >= MaxLocationD.Priority))
														MaxLocationD = CD;
												}
											}
										}
									}
								}
							}
						}
					}
				}

				// A minimum adds the shortfall as a positive supplement: a minimum of 50 on a
				// total of 40 adds 10. A maximum adds the excess as a negative one: a total of 60
				// under a maximum of 50 adds -10.
				if (MinLocationD != null)
				{
					double Minimum = MinLocationD.Charge - BCD.GetTotal();
					if (Minimum > 0)
					{
						BCD.Supplements.Add(new BookingSlotChargeData(MinLocationD, MinLocationD.Priority, Minimum, MinLocationD.Charge));
					}
				}
				if (MaxLocationD != null)
				{
					double Maximum = BCD.GetTotal() - MaxLocationD.Charge;
					if (Maximum > 0)
					{
						BCD.Supplements.Add(new BookingSlotChargeData(MaxLocationD, MaxLocationD.Priority, -Maximum, MaxLocationD.Charge));
					}
				}
			}

			// And now for Deposits and Retainers.
			// Note you could have a location with one, but not the other - but retainers only get charged if there
			// were deposits. i.e. if there are only retainers - there won't be any!

			BookingLocationChargeData DepositMinLocD = null;
			// The deposit and retainer minimums are chosen across all locations and remember which
			// row gets any top-up. Deposit and Retainer total the amounts charged per location.
			LocationChargeData DepositMinD = null;
			double DepositMin = 0;
			double Deposit = 0;

			BookingLocationChargeData RetainerMinLocD = null;
			LocationChargeData RetainerMinD = null;
			double RetainerMin = 0;
			double Retainer = 0;

			// Without a customer, the NoDeposit and NoRetainer flags come from a newly created
			// customer record.
			CustomerData CustD = MainForm.DataSystem.CreateCustomerData();
			if (booking.Customer != null)
			{
				CustD = booking.Customer;
			}

			for (int LocationIndex = 0; LocationIndex < BC.Locations.Count; LocationIndex++)
			{
				BookingLocationChargeData BCD = BC.Locations[LocationIndex];
				LocationChargeData DepositMaxLocationD = null;
				// Starting at double.MaxValue lets the first applicable charge pass the 'Charge <
				// DepositMax' test.
				double DepositMax = double.MaxValue;
				LocationChargeData RetainerMaxLocationD = null;
				double RetainerMax = double.MaxValue;

				for (int Priority = 9; Priority >= 0; Priority--)
				{
					for (int ChargeIndex = 0; ChargeIndex < MainForm.DataSystem.LocationCharges.Count; ChargeIndex++)
					{
						LocationChargeData CD = MainForm.DataSystem.LocationCharges[ChargeIndex];
						if ((CD.RateType == LocationChargeType.Deposit) || (CD.RateType == LocationChargeType.DepositMinimum) || (CD.RateType == LocationChargeType.Retainer) || (CD.RateType == LocationChargeType.RetainerMinimum))
						{
							if (CD.Priority == Priority)
							{
								int RateStart = 0;
								int RateEnd = 0;


								if (CD.GetRateTimeSlots(booking, ref RateStart, ref RateEnd))
								{
									RateStart -= QuarterStart;
									RateEnd -= QuarterStart;

									if ((RateStart < NumSlots) && (RateEnd > -1))
									{
										if (CD.Locations.Count == 0 || CD.Locations.Contains(BCD.Location))
										{
											double Charge;

											if (CD.ChargeIsPercent)
											{
												// A percentage is taken of the location total and
												// rounded: 25 percent of 200 gives 50.
												Charge = CWSystem2.CWNumeric.RoundOff(BCD.GetTotal() * CD.Charge / 100);
											}
											else
											{
												Charge = CD.Charge;
											}

											switch (CD.RateType)
											{
												// Deposit and Retainer keep the smallest charge and
												// the minimum types keep the largest, each gated by
												// IsNullOrLowerPriority. A minimum must also exceed
												// the value already held, so a minimum of 0 is never
												// picked.
												case LocationChargeType.Deposit:
													if (IsNullOrLowerPriority(DepositMaxLocationD, Priority) && (Charge < DepositMax))
													{
														DepositMaxLocationD = CD;
														DepositMax = Charge;
													}
													break;
												case LocationChargeType.DepositMinimum:
													if (IsNullOrLowerPriority(DepositMinD, Priority) && (Charge > DepositMin))
													{
														DepositMinD = CD;
														DepositMin = Charge;
														DepositMinLocD = BCD;
													}
													break;
												case LocationChargeType.Retainer:
													if (IsNullOrLowerPriority(RetainerMaxLocationD, Priority) && (Charge < RetainerMax))
													{
														RetainerMaxLocationD = CD;
														RetainerMax = Charge;
													}
													break;
												case LocationChargeType.RetainerMinimum:
													if (IsNullOrLowerPriority(RetainerMinD, Priority) && (Charge > RetainerMin))
													{
														RetainerMinD = CD;
														RetainerMin = Charge;
														RetainerMinLocD = BCD;
													}
													break;
											}
										}
									}
								}
							}
						}
					}
				}

				if (DepositMaxLocationD != null)
				{
					if (!CustD.NoDeposit)
					{
						BCD.Deposits.Add(new BookingSlotChargeData(DepositMaxLocationD, DepositMaxLocationD.Priority, DepositMax, BCD.GetTotal()));
						Deposit += DepositMax;
					}
				}
				if (RetainerMaxLocationD != null)
				{
					if (!CustD.NoRetainer)
					{
						BCD.Retainers.Add(new BookingSlotChargeData(RetainerMaxLocationD, RetainerMaxLocationD.Priority, RetainerMax, BCD.GetTotal()));
						Retainer += RetainerMax;
					}
				}
			}


			if (DepositMinD != null)
			{
				// The minimum only tops up. If per-location deposits total 50 and the minimum is
				// 80, 30 is added to the row where the minimum was found; at 80 or more nothing is
				// added.
				if (DepositMin > Deposit)
				{
					if (!CustD.NoDeposit)
					{
						DepositMinLocD.Deposits.Add(new BookingSlotChargeData(DepositMinD, DepositMinD.Priority, DepositMin - Deposit, DepositMin));
					}
				}
			}

			if (RetainerMinD != null)
			{
				if (RetainerMin > Retainer)
				{
					if (!CustD.NoRetainer)
					{
						RetainerMinLocD.Retainers.Add(new BookingSlotChargeData(RetainerMinD, RetainerMinD.Priority, RetainerMin - Retainer, RetainerMin));
					}
				}
			}

			return BC;
		}

		/// <summary>
		/// True when nothing is held yet, or when the held charge's priority is at or below the one
		/// being scanned. Within one location's descending scan, this lets only a same-priority
		/// charge replace a held one.
		/// </summary>
		private static bool IsNullOrLowerPriority(LocationChargeData lcd, int priority)
		{
			if (lcd == null)
			{
				return true;
			}
			else if (lcd.Priority <= priority)
			{
				return true;
			}
			return false;
		}
	}
}
