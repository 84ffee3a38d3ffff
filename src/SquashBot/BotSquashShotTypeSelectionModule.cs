/*
 * Base for the fuzzy shot-type selection modules. Its constructor builds one output variable,
 * SHOT_DESIRABILITY, and five inputs: interception location x and z, bounce location x and z, and
 * bot energy. Each variable is split into named fuzzy sets held in protected fields. It then calls
 * addRules, where each subclass combines those sets with AND and OR into the rules for one shot
 * type.
 */
using FuzzyLogic;
using UnityEngine;

namespace SquashBot {

	public abstract class BotSquashShotTypeSelectionModule : FuzzyModule {

		/// <summary>
		/// Sets on the INTERCEPTION_LOCATION_X variable, ordered EL, L, CENTERX, R, ER across 0 to
		/// 6.402.
		/// </summary>
		protected FzSet IL_EL;
		protected FzSet IL_L;
		protected FzSet IL_CENTERX;
		protected FzSet IL_R;
		protected FzSet IL_ER;
		
		/// <summary>
		/// Sets on the INTERCEPTION_LOCATION_Z variable, ordered EF, F, CENTERZ, B, EB across 0 to
		/// 9.754.
		/// </summary>
		protected FzSet IL_EF;
		protected FzSet IL_F;
		protected FzSet IL_CENTERZ;
		protected FzSet IL_B;
		protected FzSet IL_EB;
		
		
		
		/// <summary>
		/// Sets on the bounce-location variables. They use the same breakpoints as the IL_ sets, so
		/// an equal position gets equal membership in both.
		/// </summary>
		protected FzSet BO_EL;
		protected FzSet BO_L;
		protected FzSet BO_CENTERX;
		protected FzSet BO_R;
		protected FzSet BO_ER;
		
		protected FzSet BO_EF;
		protected FzSet BO_F;
		protected FzSet BO_CENTERZ;
		protected FzSet BO_B;
		protected FzSet BO_EB;
		
		
		
		
		
		/// <summary>
		/// Energy sets on a 0 to 100 scale, with the same breakpoints as the output sets.
		/// </summary>
		protected FzSet ENERGY_LOW;
		protected FzSet ENERGY_MEDIUM;
		protected FzSet ENERGY_HIGH;

		
		/// <summary>
		/// Rule consequents. A subclass only names one of these as the result of each rule.
		/// </summary>
		protected FzSet SHOT_UNDESIRABLE;
		protected FzSet SHOT_DESIRABLE;
		protected FzSet SHOT_VERY_DESIRABLE;

		public BotSquashShotTypeSelectionModule ()
		{
			
			//Output
			FuzzyVariable shotDesirable = createFLV (BotSquashShotTypeSelectionOutputFLVs.SHOT_DESIRABILITY);

			// Breakpoints 0/25/50, 25/50/75 and 50/75/100 make each neighbouring pair of sets
			// overlap over a span 25 wide.
			SHOT_UNDESIRABLE = shotDesirable.AddLeftShoulderSet (DESIRABILITY.UNDESIRABLE, 0, 25, 50);
			SHOT_DESIRABLE = shotDesirable.AddTriangularSet (DESIRABILITY.DESIRABLE, 25, 50, 75);
			SHOT_VERY_DESIRABLE = shotDesirable.AddRightShoulderSet (DESIRABILITY.VERY_DESIRABLE, 50, 75, 100);
			
			//Opponent CourtLocation x/z
			FuzzyVariable oppCourtLocX = createFLV(BotSquashShotTypeSelectionInputFLVs.INTERCEPTION_LOCATION_X);
			
			IL_EL = oppCourtLocX.AddLeftShoulderSet (COURT_LOCATION_X.EL, 
			                                	   0, 
			                                  	   0, 
			                                 	   1.6005f
			                                  	);
			
			IL_L = oppCourtLocX.AddTrapezoidalSet (COURT_LOCATION_X.L, 
			                               0, 
			                               1.6005f, 
			                               2.7010f,
			                               3.2010f
			                                  );
			
			// Shares 2.7010 to 3.2010 with IL_L and 3.2010 to 3.701 with IL_R. So an x of 2.95 is
			// partly L and partly CENTERX, and 3.2010 is where IL_L ends and IL_R begins.
			IL_CENTERX = oppCourtLocX.AddTriangularSet (COURT_LOCATION_X.CENTERX, 
			                                   2.7010f,
			                                   3.2010f,
			                                   3.701f
			                                );

			
			IL_R = oppCourtLocX.AddTrapezoidalSet (COURT_LOCATION_X.R, 
			                             3.2010f, 
			                             3.701f,  
			                             4.8015f,
			                             6.402f
			                           );
			
			IL_ER = oppCourtLocX.AddRightShoulderSet (COURT_LOCATION_X.ER,
			                                 4.8015f, 
			                                 6.402f,
			                                 6.402f
			                               );
			
			FuzzyVariable oppCourtLocZ = createFLV(BotSquashShotTypeSelectionInputFLVs.INTERCEPTION_LOCATION_Z);
			
			// The z sets follow the x layout: a shoulder, a trapezoid, a narrow triangle at 4.994
			// to 5.994, a trapezoid, and a shoulder.
			IL_EF = oppCourtLocZ.AddLeftShoulderSet (COURT_LOCATION_Z.EF, 
			                         0, 
			                         0, 
			                         2.747f
			                        );
			
			IL_F = oppCourtLocZ.AddTrapezoidalSet (COURT_LOCATION_Z.F, 
			                       0, 
			                       2.747f, 
			                       4.994f,
			                       5.494f
			                      );
			
			IL_CENTERZ = oppCourtLocZ.AddTriangularSet (COURT_LOCATION_Z.CENTERZ, 
			                           4.994f,
			                           5.494f,
			                           5.994f
			                        );
			
			IL_B = oppCourtLocZ.AddTrapezoidalSet (COURT_LOCATION_Z.B, 
			                       5.494f, 
			                       5.994f, 
			                       8.241f, 
			                       9.754f
			                      );
			
			IL_EB = oppCourtLocZ.AddRightShoulderSet (COURT_LOCATION_Z.EB, 
			                          8.241f, 
			                          9.754f, 
			                          9.754f
			                        );
			
			FuzzyVariable bounceCourtLocX = createFLV(BotSquashShotTypeSelectionInputFLVs.BOUNCE_LOCATION_X);
			
			// These repeat the IL_ x definitions on the bounce variable. A change to one
			// breakpoint should be mirrored in both sets of fields.
			BO_EL = bounceCourtLocX.AddLeftShoulderSet (COURT_LOCATION_X.EL, 
			                                 	   0, 
			                                  	   0, 
			                                 	   1.6005f
			                                  	);
			
			BO_L = bounceCourtLocX.AddTrapezoidalSet (COURT_LOCATION_X.L, 
			                               0, 
			                               1.6005f, 
			                               2.7010f,
			                               3.2010f
			                                  );
			
			BO_CENTERX = bounceCourtLocX.AddTriangularSet (COURT_LOCATION_X.CENTERX, 
			                                   2.7010f,
			                                   3.2010f,
			                                   3.701f
			                                );

			
			BO_R = bounceCourtLocX.AddTrapezoidalSet (COURT_LOCATION_X.R, 
			                             3.2010f, 
			                             3.701f,  
			                             4.8015f,
			                             6.402f
			                           );
			
			BO_ER = bounceCourtLocX.AddRightShoulderSet (COURT_LOCATION_X.ER,
			                                 4.8015f, 
			                                 6.402f,
			                                 6.402f
			                               );
			
			FuzzyVariable bounceCourtLocZ = createFLV(BotSquashShotTypeSelectionInputFLVs.BOUNCE_LOCATION_Z);
			
			BO_EF = bounceCourtLocZ.AddLeftShoulderSet (COURT_LOCATION_Z.EF, 
			                         0, 
			                         0, 
			                         2.747f
			                        );
			
			BO_F = bounceCourtLocZ.AddTrapezoidalSet (COURT_LOCATION_Z.F, 
			                       0, 
			                       2.747f, 
			                       4.994f,
			                       5.494f
			                      );
			
			BO_CENTERZ = bounceCourtLocZ.AddTriangularSet (COURT_LOCATION_Z.CENTERZ, 
			                           4.994f,
			                           5.494f,
			                           5.994f
			                        );
			
			BO_B = bounceCourtLocZ.AddTrapezoidalSet (COURT_LOCATION_Z.B, 
			                       5.494f, 
			                       5.994f, 
			                       8.241f, 
			                       9.754f
			                      );
			
			BO_EB = bounceCourtLocZ.AddRightShoulderSet (COURT_LOCATION_Z.EB, 
			                          8.241f, 
			                          9.754f, 
			                          9.754f
			                        );


			//Bot energy
			FuzzyVariable botEnergy = createFLV(BotSquashShotTypeSelectionInputFLVs.BOT_ENERGY);
			
			ENERGY_LOW = botEnergy.AddLeftShoulderSet    (ENERGY.LOW, 
			                                    0, 25, 50
			                                   );
			
			ENERGY_MEDIUM = botEnergy.AddTriangularSet (ENERGY.MEDIUM, 
			                                   25, 50, 75
			                                  );
			
			ENERGY_HIGH = botEnergy.AddRightShoulderSet   (ENERGY.HIGH,
			                                     50, 75, 100
			                                    );

			// addRules must run last, because the rules read the fields above and would see null
			// if it were called earlier. It runs from the base constructor, before any subclass
			// constructor body.
			addRules();
		}

		/// <summary>
		/// Subclasses add rules only from the protected sets, since their own constructor bodies
		/// have not run yet.
		/// </summary>
		protected abstract void addRules();
	}
}
