/*
 * Switch that saves the ambient sound setting, then has the ambient sound and background music
 * managers re-check it.
 */
using UnityEngine;

public class ToggleAmbiantSound : ToggleButton
{
   protected override void Action(bool isOn)
   {
        UserConfig.SetAmbiantSound(isOn);
        AmbiantSound.Instance.CheckAmbientState();
        BackgroundMusicManager.Instance.CheckAmbientState();
   }

   protected override bool GetStartingValue()
   {
       return UserConfig.AmbiantSound;
   }
}
