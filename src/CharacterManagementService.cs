/*
 * Loads the character table once in Awake into CharacterItem entries, then answers queries on that
 * list. Unlock state lives in PlayerPrefs and is read through CharacterItem. Awake raises Prepared
 * after loading, so a later listener checks isPrepared instead. Skill unlocks write 1 to the
 * slot's key, e.g. "SkillA_7", and save.
 */
using System.Collections.Generic;
using Com.Mod.Io;
using UnityEngine;

namespace Com.Mod.ThumbRun.CharacterManagement.Application
{
    /// <summary>
    /// The character table (Resources "CharacterData": characterId,level a line) and the player's
    /// characters and skill slots.
    /// </summary>
    public class CharacterManagementService : MonoBehaviour
    {
        public delegate void CharacterManagementServiceEvent();
        public event CharacterManagementServiceEvent Prepared;

        private List<CharacterItem> _items = new List<CharacterItem>();
        private bool _isPrepared = false;

        public bool isPrepared
        {
            get { return _isPrepared; }
        }

        private void Awake()
        {
            // Each row needs at least two integer fields; a malformed row throws and leaves the
            // service unprepared.
            foreach (string[] row in gameObject.AddComponent<CSVLoader>().Load("CharacterData"))
            {
                _items.Add(new CharacterItem(int.Parse(row[0]), int.Parse(row[1])));
            }

            _isPrepared = true;
            if (Prepared != null) { Prepared(); }
        }

        public List<CharacterItem> GetItems(bool isUnlockedOnly)
        {
            // With false, every character is returned; with true, only those whose PlayerPrefs
            // flag is 1.
            return _items.FindAll(item => !isUnlockedOnly || item.isUnlocked);
        }

        public CharacterItem GetItemById(int characterId)
        {
            // Returns null when no character has that id.
            return _items.Find(item => item.characterId == characterId);
        }

        public void UnlockSkillA(int characterId)
        {
            UnlockSkill("SkillA_", characterId);
        }

        public void UnlockSkillB(int characterId)
        {
            UnlockSkill("SkillB_", characterId);
        }

        void UnlockSkill(string slotKey, int characterId)
        {
            // A slot that is already unlocked is left alone, so repeated unlocks neither save nor
            // log again.
            if (PlayerPrefs.GetInt(slotKey + characterId, 0) == 1)
            {
                return;
            }
            PlayerPrefs.SetInt(slotKey + characterId, 1);
            PlayerPrefs.Save();
            Debug.Log("CharacterManagementService - Unlocked " + slotKey + characterId);
        }

        /// <summary>
        /// A new list of the ids whose level is at most the given level.
        /// </summary>
        public List<int> GetItemIdByLv(int level)
        {
            return _items.FindAll(item => item.level <= level).ConvertAll(item => item.characterId);
        }
    }
}
