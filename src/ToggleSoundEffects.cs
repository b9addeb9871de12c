/*
 * Switch that saves the sound effects setting and, only when turning it on, then plays a
 * confirmation clip.
 */
using UnityEngine;

public class ToggleSoundEffects : ToggleButton
{
    public AudioClip ConfirmationSound;
   protected override void Action(bool isOn)
   {
        UserConfig.SetSoundFX(isOn);

        if(isOn)
            SoundManager.Instance.Play(ConfirmationSound);
   }

   protected override bool GetStartingValue()
   {
       return UserConfig.SoundFX;
   }
}
