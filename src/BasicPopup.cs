using UnityEngine;

namespace Com.Mod.ThumbRun.UI.Popup
{
    /// <summary>
    /// A popup that shows and hides its object. A closeable one closes on the back key.
    /// </summary>
    public class BasicPopup : MonoBehaviour
    {
        public bool isCloseable;

        public void Open()
        {
            Debug.Log("BasicPopup - Open " + gameObject.name);
            gameObject.SetActive(true);
        }

        public void Close()
        {
            Debug.Log("BasicPopup - Close " + gameObject.name);
            gameObject.SetActive(false);
        }
    }
}
