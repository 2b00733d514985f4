using UnityEngine;

namespace Com.Mod.ThumbRun.CharacterManagement.Application
{
    /// <summary>
    /// One character of the character table. Ownership and skill slots are read from PlayerPrefs.
    /// </summary>
    public class CharacterItem
    {
        public int characterId;
        public int level;

        public CharacterItem(int characterId, int level)
        {
            this.characterId = characterId;
            this.level = level;
        }

        public bool isUnlocked
        {
            get { return PlayerPrefs.GetInt("Character_" + characterId, 0) == 1; }
        }

        public bool isSkillAUnlocked
        {
            get { return PlayerPrefs.GetInt("SkillA_" + characterId, 0) == 1; }
        }

        public bool isSkillBUnlocked
        {
            get { return PlayerPrefs.GetInt("SkillB_" + characterId, 0) == 1; }
        }
    }
}
