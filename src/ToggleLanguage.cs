/*
 * Button that switches the language through LanguageManager, then refreshes its flag, the pause
 * menu's challenge displays and, if set, the Google sign-in button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToggleLanguage : MonoBehaviour
{
    public List<Sprite> Flags = new List<Sprite>();
    public Image FlagImage;

    public Button_SignInOutGoogle buttonGoogle;

    // Use this for initialization
    void Start()
    {
        DisplayCurrentLanguage();
    }

    public void Action(){
        LanguageManager.Instance.SwitchLanguage();
        DisplayCurrentLanguage();
        
        PanelPauseMenu.Instance.UpdateChallengeDisplayers();
        if(buttonGoogle != null)
            buttonGoogle.UpdateDisplay();
    }

    public void DisplayCurrentLanguage(){
        // Flags is indexed by the current language number, so its order must follow that
        // numbering.
        FlagImage.sprite = Flags[LanguageManager.CurrentLanguage];
    }
}
