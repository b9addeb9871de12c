/*
 * Switch that saves the gamepad buttons setting and shows or hides every listed widget to match.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToggleGamepadMode : ToggleButton
{
    public List<GameObject> widgets;
   protected override void Action(bool isOn) {
        UserConfig.SetGamepadButtons(isOn);
        foreach (var widget in widgets)
        {
            widget.SetActive(isOn);
        }
   }

   protected override bool GetStartingValue()
   {
       return UserConfig.GamepadButtons;
   }
}
