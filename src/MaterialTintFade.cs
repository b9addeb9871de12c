/* 
 * Description: A class for tinting a Material.
 * The color transition happens using Leantween.
 */

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loops through FadeColors forever by chaining each tween's completion into the next fade.
/// </summary>
public class MaterialTintFade : MonoBehaviour 
{
	/** The material to modify. */											public Material MaterialToModify;
	/** The list of the colors participating in the fade loop. */			public List<Color> FadeColors = new List<Color>();
	/** The duration for transitioning between colors. */					public float FadeDuration = 0.5f;
	/** The index of the current colors being displayed. interpolating between [index] and [index + 1]. */ 
																				private int currentColor = 0;
	
	void Start()
	{
		FadeToNextColor();
	}
	
	/** Function to start the next transition. */
	public void FadeToNextColor()
	{
		Color current = MaterialToModify.color;
		// The first fade starts from the material's existing colour and goes to FadeColors[0]. An
		// empty list throws here.
		Color next = FadeColors[currentColor];
		currentColor++;
		if (currentColor > FadeColors.Count - 1)
			currentColor = 0;
			
		// The onComplete callback restarts this method, which keeps the loop running without
		// Update.
		LeanTween.value(gameObject, updateMaterial, current, next, FadeDuration).setOnComplete(FadeToNextColor);
	}
	
	/** Function to be called by LeanTween to modify Material. */
	public void updateMaterial(Color c)
	{
		MaterialToModify.color = c;
	}
}
