/*
 * Switch that saves the notification setting, starting from its stored value.
 */
using UnityEngine;

public class ToggleNotification : ToggleButton
{
   protected override void Action(bool isOn)
   {
        UserConfig.SetNotification(isOn);
   }

   protected override bool GetStartingValue()
   {
       return UserConfig.Notifications;
   }
}
