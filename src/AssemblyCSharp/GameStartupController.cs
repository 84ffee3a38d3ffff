using UnityEngine;

namespace AssemblyCSharp
{
    /// <summary>
    /// Carries across a scene load which screen the GameStartup scene opens on: 0 (MenuType
    /// MAIN_MENU) shows the main menu, 1 (PLAYER_SELECTION) goes straight to character selection.
    /// It is a plain object, so it outlives every scene.
    /// </summary>
    public sealed class GameStartupController
    {
        private static GameStartupController instance;
        public static GameStartupController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameStartupController();
                }
                return instance;
            }
        }

        private int screenToDisplay = (int)GameConstants.MenuType.MAIN_MENU;
        public int ScreenToDisplay
        {
            get { return screenToDisplay; }
        }

        private GameStartupController()
        {
        }

        public void LoadLevel(string levelName, int screenToDisplay)
        {
            this.screenToDisplay = screenToDisplay;
            Application.LoadLevel(levelName);
        }

        /// <summary>
        /// Back to the main menu for the next time GameStartup is loaded.
        /// </summary>
        public void Reset()
        {
            screenToDisplay = (int)GameConstants.MenuType.MAIN_MENU;
        }
    }
}
