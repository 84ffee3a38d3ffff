/*
 * A serializable holder for a player's hit power, speed, stamina and rating values.
 */
using System;
using UnityEngine;

namespace SquashAICommon
{
	[Serializable]
		public sealed class PlayerCharacteristics
		{
			public float HitPower;
			public float Speed;
			public float Stamina;
			public float Rating;

			public PlayerCharacteristics()
			{
			}
		}
}
