/*
 * Accumulates taxable amounts into summary lines, one per sales tax rate, and totals the tax.
 * Callers add amounts through AddSalesTaxAmount, which finds a line by rate ID or by name and
 * percentage, creating one if none matches. SortAndMergeToPercentages then merges lines by
 * percentage and orders them ascending.
 */
using System;
using GarleLia;
using CWSystem2;

namespace Premises2009 {

    public class SalesTaxSummaryLineCollection : CWTabDropTreeDataCollection {
        public SalesTaxSummaryLine this[int index] {
            get { return (SalesTaxSummaryLine)this.List[index]; }
            set { this.List[index] = value; }
            }
        public void Add(SalesTaxSummaryLine value) { this.List.Add(value); }
        public bool Contains(SalesTaxSummaryLine value) { return this.List.Contains(value); }
        public int IndexOf(SalesTaxSummaryLine value) { return this.List.IndexOf(value); }
        public void Insert(int index, SalesTaxSummaryLine value) { this.List.Insert(index, value); }
        public void Remove(SalesTaxSummaryLine value) { this.List.Remove(value); }

        public void AddSalesTaxAmount(SalesTaxRateData SalesTaxRate, double RelevantAmount) {
            this.AddSalesTaxAmount(SalesTaxRate, RelevantAmount, Double.NaN);
            }
        /// <summary>
        /// NaN means no percentage was given, so the lookup is by rate ID. Otherwise the lookup is
        /// by name and percentage. Repeated calls add onto the same line.
        /// </summary>
        public void AddSalesTaxAmount(SalesTaxRateData SalesTaxRate, double RelevantAmount, double SalesTaxRatePercentage) {
            SalesTaxSummaryLine Line = null;

            if (Double.IsNaN(SalesTaxRatePercentage)) {
                Line = this.FindOrCreate(SalesTaxRate);
                } else {
                Line = this.FindOrCreate(SalesTaxRate.Name, SalesTaxRatePercentage);
                }

            Line.RelevantAmount += RelevantAmount;
            }

        public SalesTaxSummaryLine FindOrCreate(SalesTaxRateData SalesTaxRate) {
            SalesTaxSummaryLine results = this.Find(SalesTaxRate);

            if (results == null) {
                results = new SalesTaxSummaryLine(0, SalesTaxRate);
                this.Add(results);
                }

            return results;
            }
        public SalesTaxSummaryLine FindOrCreate(string SalesTaxRateName, double SalesTaxPercentage) {
            SalesTaxSummaryLine results = this.Find(SalesTaxRateName, SalesTaxPercentage);

            if (results == null) {
                // No line matches, so a new rate object is built from the name and percentage for
                // the new line.
                SalesTaxRateData D = MainForm.DataSystem.CreateSalesTaxRateData();
                D.Name = SalesTaxRateName;
                D.RatePercent = SalesTaxPercentage;
                results = new SalesTaxSummaryLine(0, D);
                this.Add(results);
                }

            return results;
            }

        public SalesTaxSummaryLine Find(SalesTaxRateData SalesTaxRate) {
            for (int i = 0; i < this.Count; i++) {
                // The first line with a matching ID wins; null means there is no match.
                if (this[i].SalesTaxRate.ID == SalesTaxRate.ID) {
                    return this[i];
                    }
                }
            return null;
            }
        public SalesTaxSummaryLine Find(string SalesTaxRateName,
            double SalesTaxPercentage) {

            for (int i = 0; i < this.Count; i++) {
                // Uses exact double equality, so 17.5 and 17.4999 count as different rates.
                if (this[i].SalesTaxRate.Name == SalesTaxRateName
                    && this[i].SalesTaxRate.RatePercent == SalesTaxPercentage) {
                    return this[i];
                    }
                }
            return null;
            }
        /// <summary>
        /// Merge sales tax summary lines with the same percentage
        /// and sort them by percentage
        /// </summary>
        public void SortAndMergeToPercentages() {
            // merge sales tax lnes
            for (int i = 0; i < this.Count - 1; i++) {
                // Merges on percentage only, so differently named rates at the same percent fold
                // into the first line. For example, 20%:100, 5%:50, 20%:30 becomes 20%:130, 5%:50.
                double RelevantPercentage = this[i].SalesTaxRate.RatePercent;
                for (int j = i + 1; j < this.Count; j++) {
                    if (this[j].SalesTaxRate.RatePercent == RelevantPercentage) {
                        this[i].RelevantAmount += this[j].RelevantAmount;
                        this.Remove(this[j]);
                        // Steps back because Remove shifts the later lines down; without this, the
                        // next line would be skipped.
                        j--;
                        }
                    }
                }

            // sort lines
            bool Found = true;
            // Bubble sort that repeats passes until one makes no swap. Continuing the example, the
            // lines become 5%:50, 20%:130.
            while (Found) {
                Found = false;
                for (int i = 0; i < this.Count - 1; i++) {
                    SalesTaxSummaryLine Current = this[i];
                    SalesTaxSummaryLine Next = this[i + 1];
                    if (Current.SalesTaxRate.RatePercent > Next.SalesTaxRate.RatePercent) {
                        this[i] = Next;
                        this[i + 1] = Current;
                        Found = true;
                        }
                    }
                }
            }

        public double GetTotal() {
            double results = 0;

            for (int i = 0; i < this.Count; i++) {
                // Sums SalesTaxAmount, not RelevantAmount; an empty collection returns 0.
                results += this[i].SalesTaxAmount;
                }

            return results;
            }

        }

    }
