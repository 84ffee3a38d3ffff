using System.Linq;

namespace FuzzyLogic {
	/// <summary>
	/// Operand of a rule antecedent: a set of a variable, or an AND/OR of 2 to 5 terms (terms nest).
	/// </summary>
	public abstract class FuzzyTerm {
		public abstract double GetDOM ();
	}

	/// <summary>
	/// AND of terms: the smallest degree of membership among them.
	/// </summary>
	internal class FzAND : FuzzyTerm {
		FuzzyTerm[] terms;

		internal FzAND (FuzzyTerm[] terms)
		{
			this.terms = terms;
		}

		public override double GetDOM ()
		{
			return terms.Min (t => t.GetDOM ());
		}
	}

	/// <summary>
	/// OR of terms: the largest degree of membership among them.
	/// </summary>
	internal class FzOR : FuzzyTerm {
		FuzzyTerm[] terms;

		internal FzOR (FuzzyTerm[] terms)
		{
			this.terms = terms;
		}

		public override double GetDOM ()
		{
			return terms.Max (t => t.GetDOM ());
		}
	}
}
