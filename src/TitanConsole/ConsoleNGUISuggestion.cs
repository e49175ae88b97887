/*
 * Shows a label with the given text, and hides this object when the text is null or empty.
 */
using UnityEngine;

namespace TitanConsole
{
    public class ConsoleNGUISuggestion : MonoBehaviour
    {

        public UILabel label;

        public void ShowSuggestion(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                this.gameObject.SetActive(false);
                return;
            }


            this.gameObject.SetActive(true);
            label.text = s;

        }


    }
}
