namespace AssemblyCSharp
{
    /// <summary>
    /// Current bot difficulty, 0 to 100, fed by the match's aggression meter and read by the shot
    /// timing and the bot's aim.
    /// </summary>
    public sealed class GameDifficultySettings
    {
        private static GameDifficultySettings instance;
        public static GameDifficultySettings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameDifficultySettings();
                }
                return instance;
            }
        }

        private float gameDifficulty = 0.0f;
        public float GameDifficulty
        {
            get { return gameDifficulty; }
        }

        private GameDifficultySettings()
        {
        }

        public void SetDifficulty(float difficulty)
        {
            gameDifficulty = difficulty;
        }
    }
}
