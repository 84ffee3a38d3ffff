namespace FuzzyLogic {
	/// <summary>
	/// One set of a fuzzy variable, shaped as a trapezoid: membership rises on a..b, is 1 on b..c and
	/// falls on c..d. A triangle has b == c, a shoulder a zero-width edge. Its degree of membership is
	/// the value last fuzzified, or for an output set the confidence given to it by the rules.
	/// </summary>
	public class FzSet : FuzzyTerm {
		internal readonly double a, b, c, d;
		double dom;

		internal FzSet (double a, double b, double c, double d)
		{
			this.a = a; this.b = b; this.c = c; this.d = d;
		}

		/// <summary>
		/// Middle of the full part: the peak of a triangle, the middle of a shoulder or plateau.
		/// </summary>
		internal double RepresentativeValue { get { return (b + c) / 2; } }

		/// <summary>
		/// 0 outside a..d. A zero-width edge is never divided by: a value on it lies on the full part.
		/// </summary>
		internal double CalculateDOM (double val)
		{
			if (val < a || val > d) return 0;
			if (val < b) return (val - a) / (b - a);
			if (val <= c) return 1;
			return (d - val) / (d - c);
		}

		public override double GetDOM ()
		{
			return dom;
		}

		internal void SetDOM (double val)
		{
			dom = val;
		}

		internal void ORwithDOM (double val)
		{
			if (val > dom) dom = val;
		}
	}
}
