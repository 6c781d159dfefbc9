/*
 * Reads and writes the game's saved settings through Unity's PlayerPrefs. Each property uses a key
 * with its own name. A missing key reads as an empty string for text and as 0 for numbers. The
 * true-or-false settings are kept as the ints 1 and 0 through GetBool and SetBool, so they read
 * false until first set.
 */
using UnityEngine;

namespace BattleGroup.Helpers
{
    /// <summary>
    /// Named settings kept in PlayerPrefs; VersionCheckedThisPlay lasts for this run only.
    /// </summary>
    public static class PlayerPrefHelper
    {
        /// <summary>
        /// Starts false, the default of a static bool. Nothing in this class sets or resets it.
        /// </summary>
        public static bool VersionCheckedThisPlay;

        public static string CDKey
        {
            get { return PlayerPrefs.GetString("CDKey", string.Empty); }
            set { PlayerPrefs.SetString("CDKey", value); }
        }

        /// <summary>
        /// Reads as empty when never set, and GameWorldView then loads Level1. GameWorldView also
        /// takes the number after "Level" as the current level, so "Level3" gives 3.
        /// </summary>
        public static string LevelName
        {
            get { return PlayerPrefs.GetString("LevelName", string.Empty); }
            set { PlayerPrefs.SetString("LevelName", value); }
        }

        public static string LastLevelName
        {
            get { return PlayerPrefs.GetString("LastLevelName", string.Empty); }
            set { PlayerPrefs.SetString("LastLevelName", value); }
        }

        public static string ShipNamePrimary
        {
            get { return PlayerPrefs.GetString("ShipNamePrimary", string.Empty); }
            // A null name is stored as the empty string, which reads back the same as a never-set
            // key. GameWorldView then sails the vasper type.
            set { PlayerPrefs.SetString("ShipNamePrimary", value ?? string.Empty); }
        }

        public static string ShipNameSecondary
        {
            get { return PlayerPrefs.GetString("ShipNameSecondary", string.Empty); }
            // Same null handling as the primary name. GameWorldView passes the stored value to
            // World as it is, empty included.
            set { PlayerPrefs.SetString("ShipNameSecondary", value ?? string.Empty); }
        }

        public static string LastShipPrimary
        {
            get { return PlayerPrefs.GetString("LastShipPrimary", string.Empty); }
            set { PlayerPrefs.SetString("LastShipPrimary", value); }
        }

        public static string LastShipSecondary
        {
            get { return PlayerPrefs.GetString("LastShipSecondary", string.Empty); }
            set { PlayerPrefs.SetString("LastShipSecondary", value); }
        }

        public static bool PrimaryShipAbility1Unlocked
        {
            get { return GetBool("PrimaryShipAbility1Unlocked"); }
            set { SetBool("PrimaryShipAbility1Unlocked", value); }
        }

        public static bool PrimaryShipAbility2Unlocked
        {
            get { return GetBool("PrimaryShipAbility2Unlocked"); }
            set { SetBool("PrimaryShipAbility2Unlocked", value); }
        }

        public static bool SecondaryShipAbility1Unlocked
        {
            get { return GetBool("SecondaryShipAbility1Unlocked"); }
            set { SetBool("SecondaryShipAbility1Unlocked", value); }
        }

        public static bool SecondaryShipAbility2Unlocked
        {
            get { return GetBool("SecondaryShipAbility2Unlocked"); }
            set { SetBool("SecondaryShipAbility2Unlocked", value); }
        }

        public static bool ComingFromInGame
        {
            get { return GetBool("ComingFromInGame"); }
            set { SetBool("ComingFromInGame", value); }
        }

        public static bool PlayerWon
        {
            get { return GetBool("PlayerWon"); }
            set { SetBool("PlayerWon", value); }
        }

        public static int VersionChecked
        {
            get { return PlayerPrefs.GetInt("VersionChecked", 0); }
            set { PlayerPrefs.SetInt("VersionChecked", value); }
        }

        public static int VersionCheckNotCalledCount
        {
            get { return PlayerPrefs.GetInt("VersionCheckNotCalledCount", 0); }
            set { PlayerPrefs.SetInt("VersionCheckNotCalledCount", value); }
        }

        private static bool GetBool(string key)
        {
            // True only for exactly 1. A missing key gives 0 and so false, and any other stored
            // int, say 2, also reads false.
            return PlayerPrefs.GetInt(key, 0) == 1;
        }

        private static void SetBool(string key, bool value)
        {
            // Writes only 1 or 0, so GetBool always reads back the value given.
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
