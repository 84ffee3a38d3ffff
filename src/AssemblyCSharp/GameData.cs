using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
    /// <summary>
    /// The player's saved progress: the points total and which characters and stadiums are
    /// unlocked. Everything is kept in PlayerPrefs ("HumanPlayerScore", "PlayerUnlocked" + index,
    /// "StadiumUnlocked" + index), so it holds across runs. Indexes are those of the selection
    /// screens' prefab arrays.
    /// </summary>
    public sealed class GameData
    {
        private const string HumanPlayerScoreKey = "HumanPlayerScore";
        private const string PlayerUnlockedKey = "PlayerUnlocked";
        private const string StadiumUnlockedKey = "StadiumUnlocked";

        /// <summary>
        /// Points needed to unlock each character. A price of 0 means open from the first start,
        /// so the first four characters can play each other before anything is bought.
        /// </summary>
        private readonly static int[] PlayerPrices = new int[]
            { 0, 0, 0, 0, 250, 500, 750, 1000, 1250, 1500, 1750, 2000, 2500, 3000, 3500, 4000 };

        /// <summary>
        /// Points needed to unlock each stadium; the first one is open from the first start.
        /// </summary>
        private readonly static int[] StadiumPrices = new int[] { 0, 500, 1000, 1500, 2000 };

        private static GameData instance;
        public static GameData Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameData();
                }
                return instance;
            }
        }

        private int humanPlayerScore;
        public int HumanPlayerScore
        {
            get { return humanPlayerScore; }
        }

        private bool[] bPlayerUnlocked = new bool[GameConstants.TOTAL_CHARACTERS];
        private bool[] bStadiumUnlocked = new bool[GameConstants.TotalStadiums];

        private GameData()
        {
            humanPlayerScore = PlayerPrefs.GetInt(HumanPlayerScoreKey, 0);
            for (int i = 0; i < GameConstants.TOTAL_CHARACTERS; ++i)
            {
                bPlayerUnlocked[i] = PlayerPrefs.GetInt(PlayerUnlockedKey + i, PlayerPrices[i] == 0 ? 1 : 0) == 1;
            }
            for (int i = 0; i < GameConstants.TotalStadiums; ++i)
            {
                bStadiumUnlocked[i] = PlayerPrefs.GetInt(StadiumUnlockedKey + i, StadiumPrices[i] == 0 ? 1 : 0) == 1;
            }
        }

        /// <summary>
        /// Stores the new points total.
        /// </summary>
        public void Save(int humanPlayerScore)
        {
            this.humanPlayerScore = humanPlayerScore;
            PlayerPrefs.SetInt(HumanPlayerScoreKey, humanPlayerScore);
            PlayerPrefs.Save();
        }

        public bool isPlayerLocked(int playerIndex)
        {
            return !bPlayerUnlocked[playerIndex];
        }

        /// <summary>
        /// The price still to pay: 0 once the character is unlocked, so Buy does nothing for it.
        /// </summary>
        public int getPriceOfPlayer(int playerIndex)
        {
            return bPlayerUnlocked[playerIndex] ? 0 : PlayerPrices[playerIndex];
        }

        /// <summary>
        /// Takes the price from the points total and unlocks the character; the caller has
        /// checked that the points cover it.
        /// </summary>
        public void UnlockPlayer(int playerIndex)
        {
            int price = getPriceOfPlayer(playerIndex);
            bPlayerUnlocked[playerIndex] = true;
            PlayerPrefs.SetInt(PlayerUnlockedKey + playerIndex, 1);
            Save(humanPlayerScore - price);
        }

        /// <summary>
        /// Every unlocked character but the given one: the candidates for the bot.
        /// </summary>
        public List<int> getAllOtherUnlockedPlayerIndexes(int playerIndex)
        {
            List<int> unlockedPlayerIndexes = new List<int>();
            for (int i = 0; i < GameConstants.TOTAL_CHARACTERS; ++i)
            {
                if (i != playerIndex && bPlayerUnlocked[i])
                {
                    unlockedPlayerIndexes.Add(i);
                }
            }
            return unlockedPlayerIndexes;
        }

        public bool isStadiumLocked(int stadiumIndex)
        {
            return !bStadiumUnlocked[stadiumIndex];
        }

        /// <summary>
        /// The price still to pay: 0 once the stadium is unlocked.
        /// </summary>
        public int getPriceOfStadium(int stadiumIndex)
        {
            return bStadiumUnlocked[stadiumIndex] ? 0 : StadiumPrices[stadiumIndex];
        }

        /// <summary>
        /// Takes the price from the points total and unlocks the stadium; the caller has checked
        /// that the points cover it.
        /// </summary>
        public void UnlockStadium(int stadiumIndex)
        {
            int price = getPriceOfStadium(stadiumIndex);
            bStadiumUnlocked[stadiumIndex] = true;
            PlayerPrefs.SetInt(StadiumUnlockedKey + stadiumIndex, 1);
            Save(humanPlayerScore - price);
        }
    }
}
