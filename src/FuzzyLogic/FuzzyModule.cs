using System;
using System.Collections.Generic;

namespace FuzzyLogic {
	/// <summary>
	/// Fuzzy rule base. Subclasses create the variables and rules once; fuzzify the inputs, then
	/// deFuzzify an output, as often as needed.
	/// </summary>
	public class FuzzyModule {
		Dictionary<Enum, FuzzyVariable> variables = new Dictionary<Enum, FuzzyVariable> ();
		List<FuzzyTerm> antecedents = new List<FuzzyTerm> ();
		List<FzSet> consequences = new List<FzSet> ();

		protected FuzzyVariable createFLV (Enum name)
		{
			FuzzyVariable flv = new FuzzyVariable ();
			variables.Add (name, flv);
			return flv;
		}

		protected void addRule (FuzzyTerm antecedent, FzSet consequence)
		{
			antecedents.Add (antecedent);
			consequences.Add (consequence);
		}

		protected FuzzyTerm AND (params FuzzyTerm[] terms)
		{
			return new FzAND (terms);
		}

		protected FuzzyTerm OR (params FuzzyTerm[] terms)
		{
			return new FzOR (terms);
		}

		public void fuzzify (Enum flv, double val)
		{
			variables [flv].fuzzify (val);
		}

		/// <summary>
		/// Clears the consequences left by the last call, fires every rule (a consequence keeps the
		/// largest confidence of its rules) and turns the output variable into one number.
		/// </summary>
		public double deFuzzify (Enum flv, DefuzzifyMethod method)
		{
			foreach (FzSet consequence in consequences)
				consequence.SetDOM (0);
			for (int i = 0; i < antecedents.Count; i++)
				consequences [i].ORwithDOM (antecedents [i].GetDOM ());
			if (method == DefuzzifyMethod.MAX_AV)
				return variables [flv].DeFuzzifyMaxAv ();
			return variables [flv].DeFuzzifyCentroid (15);
		}
	}
}
