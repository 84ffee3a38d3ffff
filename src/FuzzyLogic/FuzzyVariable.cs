using System;
using System.Collections.Generic;

namespace FuzzyLogic {
	/// <summary>
	/// Fuzzy linguistic variable: its sets, and a range that spans them all.
	/// </summary>
	public class FuzzyVariable {
		Dictionary<Enum, FzSet> sets = new Dictionary<Enum, FzSet> ();
		double minRange;
		double maxRange;

		internal FuzzyVariable ()
		{
		}

		public FzSet AddLeftShoulderSet (Enum name, double minBound, double peak, double maxBound)
		{
			return addSet (name, new FzSet (minBound, minBound, peak, maxBound));
		}

		public FzSet AddTriangularSet (Enum name, double minBound, double peak, double maxBound)
		{
			return addSet (name, new FzSet (minBound, peak, peak, maxBound));
		}

		public FzSet AddRightShoulderSet (Enum name, double minBound, double peak, double maxBound)
		{
			return addSet (name, new FzSet (minBound, peak, maxBound, maxBound));
		}

		public FzSet AddTrapezoidalSet (Enum name, double a, double b, double c, double d)
		{
			return addSet (name, new FzSet (a, b, c, d));
		}

		FzSet addSet (Enum name, FzSet set)
		{
			if (sets.Count == 0 || set.a < minRange) minRange = set.a;
			if (sets.Count == 0 || set.d > maxRange) maxRange = set.d;
			sets.Add (name, set);
			return set;
		}

		/// <summary>
		/// Sets every set's degree of membership for the value, clamped into the range first so a
		/// position just past a wall still counts as at the wall.
		/// </summary>
		internal void fuzzify (double val)
		{
			val = Math.Max (minRange, Math.Min (maxRange, val));
			foreach (FzSet set in sets.Values)
				set.SetDOM (set.CalculateDOM (val));
		}

		/// <summary>
		/// Average of the sets' representative values weighted by their confidences; 0 if none has any.
		/// </summary>
		internal double DeFuzzifyMaxAv ()
		{
			double bottom = 0, top = 0;
			foreach (FzSet set in sets.Values) {
				bottom += set.GetDOM ();
				top += set.RepresentativeValue * set.GetDOM ();
			}
			return bottom == 0 ? 0 : top / bottom;
		}

		/// <summary>
		/// Centroid sampled at min + k * step for k = 1..numSamples; each set adds its membership capped
		/// at its confidence. 0 if no set has any confidence.
		/// </summary>
		internal double DeFuzzifyCentroid (int numSamples)
		{
			double step = (maxRange - minRange) / numSamples;
			double area = 0, moment = 0;
			for (int k = 1; k <= numSamples; k++) {
				double x = minRange + k * step;
				foreach (FzSet set in sets.Values) {
					double contribution = Math.Min (set.CalculateDOM (x), set.GetDOM ());
					area += contribution;
					moment += x * contribution;
				}
			}
			return area == 0 ? 0 : moment / area;
		}
	}
}
