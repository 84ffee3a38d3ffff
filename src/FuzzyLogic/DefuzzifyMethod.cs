/*
 * Names two ways, MAX_AV and CENTROID, of turning fuzzy output crisp.
 */
using UnityEngine;

namespace FuzzyLogic {
	public enum DefuzzifyMethod{
		MAX_AV,
		CENTROID
	};
}
