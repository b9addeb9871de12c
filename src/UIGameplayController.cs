/*
 * Switches between full-screen UI panels held in m_Screens, indexed by PanelName values, and a
 * shared money overlay at m_Overlays[0]. ShowScreen slides the current panel out and the new one
 * in over AnimationDuration, playing a sound, logging analytics and running ScreenSpecialActions
 * for panels that need refreshing; ShowScreenInstantly does the same without tweens. Each switch
 * can push the previous index onto LastDisplayedScreens, which ShowPreviousScreen pops to go back.
 * TransitionFromLoading is static so a scene opened from the loading panel starts with that panel
 * displayed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIGameplayController : MonoBehaviour {


    public static UIGameplayController Instance;

    public GameObject m_BeforeGamePanel, m_InGamePanel, m_GameOverPanel;
    public LeanTweenType m_PanelEaseOnShow;
    public List<AudioClip> TransitionSoundFX = new List<AudioClip>();
    public float AnimationDuration = 1.0f;

    public List<Panel> m_Screens = new List<Panel>();
    public List<Overlay> m_Overlays = new List<Overlay>();

	/// <summary>
	/// Static so other scripts such as TutoManager can read it; Start replaces it with this
	/// canvas's width, and the 800 applies only until then.
	/// </summary>
	public static float UICanvasWidth = 800;

	/// <summary>
	/// Set by ScreenSpecialActions when the loading panel is shown and, being static, read by the
	/// next scene's Start.
	/// </summary>
	static bool TransitionFromLoading = false;

    public Stack<int> LastDisplayedScreens = new Stack<int>();
	/// <summary>
	/// Time of the last accepted back navigation; starting at -1 lets the first one through.
	/// </summary>
	float lastPreviousTime = -1.0f;

	public int CurrentlyDisplayedScreen = -1;

    /// <summary>
    /// True on every screen except Main, InGame and PreGame, including when no screen is shown yet
    /// (-1).
    /// </summary>
    public bool BlockMobileControls
    {
        get
        {
            if (CurrentlyDisplayedScreen == (int)PanelName.Main ||
                CurrentlyDisplayedScreen == (int)PanelName.InGame ||
				CurrentlyDisplayedScreen == (int)PanelName.PreGame)
            {
                return false;
            }else{
                return true;
            }
        }
    }

    void Awake()
    {
       
        Instance = this;
    }
	void Start () {
		// Measured before any panel is placed, since every off-screen position below uses this
		// width.
		UICanvasWidth = GetComponent<RectTransform> ().rect.width;
		HideAllScreenInstantly ();
		if (TransitionFromLoading)
		{
			ShowScreenInstantly((int)PanelName.Loading);
			TransitionFromLoading = false;
		}
		// Tutorial runs open PreGame; otherwise Main is shown, with ChestBuyPopup slid over it
		// after at least three sessions, more than five endless runs and no prior rating or
		// request today.
		if (GameConstants.InTutorial)
			ShowScreen ((int)PanelName.PreGame);
		else
			if (UserIntel.Instance != null && !UserIntel.Instance.AskedRateToday && !UserIntel.Instance.AlreadyRated && UserIntel.Instance.SessionCount >= 3 && PlayerPrefs.GetInt ("EndlessRunCount", 0) > 5)
				{
					// Main is shown first without a slide so the popup has a screen to slide in
					// from and to return to.
					ShowScreenInstantly((int)PanelName.Main);
					ShowScreen ((int)PanelName.ChestBuyPopup);
					UserIntel.Instance.AskedRateToday = true;
				}
			else
				ShowScreen ((int)PanelName.Main);	

	
	}
    public void ShowPreviousScreen()
    {
        ShowPreviousScreen(1, null);
    }

    public void ShowPreviousScreen(int n)
    {
        ShowPreviousScreen(n, null);
    }

	public void ShowPreviousScreen(System.Action callback)
	{
		ShowPreviousScreen(1, callback);
	}

	public void ShowPreviousScreen(int nbPrevious, System.Action callback)
	{
		// Back requests within AnimationDuration of the previous one are ignored, so a double tap
		// can't pop two screens mid-slide.
		if (Time.time < lastPreviousTime + AnimationDuration || nbPrevious <= 0)
		{
			return;
		}

		// Pops nbPrevious entries and shows the last one popped; with A, B, C pushed, 2 pops C
		// then B and shows B. With fewer entries nothing happens.
		if (LastDisplayedScreens.Count >= nbPrevious)
		{

			int i = 0;
			for (int j = 0; j < nbPrevious; j++)
			{
				i = LastDisplayedScreens.Pop();
			}
			lastPreviousTime = Time.time;
			// Reversed direction and no push, so going back doesn't grow the history.
			ShowScreen(i, false, false, callback);
		}
	}

	public void ShowScreenInstantly(int n)
	{
		ShowScreenInstantly (n, true);
	}

	public void ShowScreenInstantly(int n, bool addToScreenStack)
	{
		if (GoogleAnalyticsV3.instance != null)
			GoogleAnalyticsV3.instance.LogScreen(((PanelName)n).ToString());	

		ScreenSpecialActions (n);
		for (int i = 0; i < m_Screens.Count; i++)
		{
			// si c'est l'écran qu'on affiche
			if (i == n)
			{
				m_Screens[i].gameObject.SetActive(true);
				m_Screens[i].transform.localPosition = Vector2.zero;
				
				// si l'écran doit afficher l'argent
				if (m_Screens[i].ShowMoneyWidget)
				{
					// si l'écran ne doit pas afficher l'argent en bas
					if (m_Screens[i].ShowMoneyWidget)
					{
						m_Overlays[0].gameObject.SetActive(true);
						m_Overlays[0].transform.localPosition = new Vector2(105,0);
					}
					// si il doit l'afficher en haut
					else
					{
						m_Overlays[0].gameObject.SetActive(true);
						m_Overlays[0].transform.localPosition = Vector2.zero;
					}
				}
				// si il ne doit pas, on la cache
				else
				{
					m_Overlays[0].transform.localPosition = new Vector2(-UIGameplayController.UICanvasWidth, 0.0f);
					m_Overlays[0].gameObject.SetActive(false);
				}
			}
			// si ce n'est pas l'écran qu'on affiche, on le met à la position de départ, à la bonne profondeur
			else
			{
				m_Screens[i].transform.localPosition = new Vector2(-UIGameplayController.UICanvasWidth, 0.0f);
				m_Screens[i].gameObject.SetActive(false);
			}

        }

		// A first screen of -1 is never pushed, nor the loading screen that a scene opens on, so
		// the stack holds only real screens to go back to.
		if (addToScreenStack && CurrentlyDisplayedScreen != -1 && CurrentlyDisplayedScreen != (int)PanelName.Loading)
        {
			LastDisplayedScreens.Push (CurrentlyDisplayedScreen);
        }

		CurrentlyDisplayedScreen = n;
	}

	public void HideAllScreenInstantly ()
	{
		for (int i = 0; i < m_Screens.Count; i++)
		{
			m_Screens[i].transform.localPosition = new Vector2(-UIGameplayController.UICanvasWidth, 0.0f);
			m_Screens[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < m_Overlays.Count; i++)
		{
			m_Overlays[i].transform.localPosition = new Vector2(-UIGameplayController.UICanvasWidth, 0.0f);
			m_Overlays[i].gameObject.SetActive(false);
		}
	}

	public void ShowScreen(int n)
	{
		ShowScreen(n, true, true, null);
	}

	public void ShowScreen(int n, System.Action callback)
	{
		ShowScreen(n, true, true, callback);
	}

	public void ShowScreen(int n, bool fromLeftToRight, bool addToScreenStack, System.Action callback)
	{
		float direction = 1.0f;
		if (!fromLeftToRight)
		{
			direction = -1.0f;
		}
		// Reshowing the current screen does nothing: no sound, no push, and its callback never
		// runs.
		if (n == CurrentlyDisplayedScreen)
        {
            return;
        }

		if (GoogleAnalyticsV3.instance != null)
			GoogleAnalyticsV3.instance.LogScreen(((PanelName)n).ToString());	

		// A panel's own swipe sound takes the place of a random transition sound.
		if (m_Screens[n].OverrideSwipeInSound != null)
			SoundManager.Instance.Play (m_Screens[n].OverrideSwipeInSound);
		else
			SoundManager.Instance.Play (TransitionSoundFX[UnityEngine.Random.Range(0,TransitionSoundFX.Count)]);

		ScreenSpecialActions (n);
		// The range check skips the slide-out when nothing is shown yet (-1).
		if (CurrentlyDisplayedScreen >= 0 && CurrentlyDisplayedScreen < m_Screens.Count)
        {
	        // Kept for this slide alone, so that its completion callback disables this screen even
	        // after CurrentlyDisplayedScreen or a later slide changes, unless it is shown again.
	        int disabledScreenIndex = CurrentlyDisplayedScreen;
	        LeanTween.moveLocal(m_Screens[CurrentlyDisplayedScreen].gameObject, new Vector2(UICanvasWidth * direction,0.0f), AnimationDuration).setEase(m_PanelEaseOnShow).setOnComplete(
	          (object w) => {

	        	if (disabledScreenIndex != CurrentlyDisplayedScreen)
	        		m_Screens[disabledScreenIndex].gameObject.SetActive(false);
	            
			});
        }
		UnityEngine.Analytics.Analytics.CustomEvent("Show Screen", new Dictionary<string, object>{
			{"Previous Screen", ((PanelName)CurrentlyDisplayedScreen).ToString()},
			{"Screen Shown", ((PanelName)n).ToString()},
		});

        m_Screens[n].gameObject.SetActive(true);
		// Starts one canvas width on the side opposite where the old panel goes: with direction 1
		// and width 800 the old panel heads to x 800 while the new one comes from x -800.
		m_Screens[n].transform.localPosition = new Vector2(-UICanvasWidth * direction, 0.0f);
		LeanTween.moveLocal(m_Screens[n].gameObject, Vector2.zero, AnimationDuration).setEase(m_PanelEaseOnShow).setOnComplete(
          (object w) => {
			if (callback != null)
				callback();
            
		});
		if (m_Screens[n].ShowMoneyWidget)
		{	
			m_Overlays[0].gameObject.SetActive(true);
			// si le precedent écran affichait aussi l'argent, il ne bouge pas.
			if (CurrentlyDisplayedScreen < 0 || CurrentlyDisplayedScreen >= m_Screens.Count || !m_Screens[CurrentlyDisplayedScreen].ShowMoneyWidget)
			{
				m_Overlays[0].transform.localPosition = new Vector2(-UICanvasWidth * direction,0.0f);
			}

			// si l'écran doit être affiché en hauteur (avec simulateur)
			if(m_Screens[n].OffsetMoneyWidget)
			{
				// Panels with OffsetMoneyWidget place the overlay 85 units higher.
				LeanTween.moveLocal(m_Overlays[0].gameObject, new Vector2(0.0f,85f), AnimationDuration).setEase(m_PanelEaseOnShow);
			}
			else
			{
				LeanTween.moveLocal(m_Overlays[0].gameObject, Vector2.zero, AnimationDuration).setEase(m_PanelEaseOnShow);
			}

		}
		else
		{
			// Slides out with the old panel, then is disabled.
			LeanTween.moveLocal(m_Overlays[0].gameObject, new Vector2(UICanvasWidth * direction,0.0f), AnimationDuration).setEase(m_PanelEaseOnShow).setOnComplete(
          (object w) => {
				m_Overlays[0].gameObject.SetActive(false); 
            
			});
		}

		if (addToScreenStack && CurrentlyDisplayedScreen != -1 && CurrentlyDisplayedScreen != (int)PanelName.Loading)
		{
			LastDisplayedScreens.Push (CurrentlyDisplayedScreen);
		}

		CurrentlyDisplayedScreen = n;
	}
	/// <summary>
	/// Runs before the panel becomes visible in both show paths, so each panel's refresh happens
	/// before it appears.
	/// </summary>
	public void ScreenSpecialActions(int n)
	{
		switch (n) {
		case (int)PanelName.InGame:
			PanelInGame.Instance.DisableMask();
			break;
		case (int)PanelName.MissionPackSelect:
			PanelMissionPackSelect.Instance.DisplayPackInformations();
			break;
		case (int)PanelName.Garage:
			PanelCharacterSelect.Instance.ShowCharacterSelection();
			break;
		case (int)PanelName.LotteryDisplay:
			PanelLottery.Instance.HideReward();
			break;
		case (int)PanelName.PauseMenu:
			PanelPauseMenu.Instance.UpdateChallengeDisplayers();
			break;
		case (int)PanelName.SpecialOfferBattery:
			Button_SpecialOfferPowerUp.Instance.UpdateOffer();
			break;
		// Marks the scene change so the next scene's Start opens on the loading panel.
		case (int)PanelName.Loading:
			TransitionFromLoading = true;
			break;
		case (int)PanelName.SpecialOfferTeleport:
			Button_SpecialOfferTeleport.Instance.UpdateOffer();
			break;
		}
	}
}
