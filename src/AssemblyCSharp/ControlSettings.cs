using UnityEngine;

namespace AssemblyCSharp
{
    /// <summary>
    /// The control scheme chosen in the settings menu, kept in PlayerPrefs under "ControlType" so
    /// it holds across runs; swipe until the player picks another.
    /// </summary>
    public sealed class ControlSettings
    {
        public enum ControlType
        {
            SWIPE,
            GAMEPAD
        }

        private const string ControlTypeKey = "ControlType";

        private static ControlSettings instance;
        public static ControlSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ControlSettings();
                }
                return instance;
            }
        }

        public ControlType controlType;

        private ControlSettings()
        {
            controlType = (ControlType)PlayerPrefs.GetInt(ControlTypeKey, (int)ControlType.SWIPE);
        }

        public void Save(ControlType controlType)
        {
            this.controlType = controlType;
            PlayerPrefs.SetInt(ControlTypeKey, (int)controlType);
            PlayerPrefs.Save();
        }
    }
}
