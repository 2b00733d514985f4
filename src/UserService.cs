using UnityEngine;

namespace Com.Mod.ThumbRun.User.Application
{
    public class UserService : MonoBehaviour
    {
        public double GetGoldAmount()
        {
            return PlayerPrefs.GetFloat("Gold", 0f);
        }

        public int GetCharacterId()
        {
            return PlayerPrefs.GetInt("CharacterId", 0);
        }
    }
}
