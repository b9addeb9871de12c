/*
 * Cross-fades two ThemeManager themes as the player moves through a band 20 cases long along z,
 * starting at this object. Start fetches the light, material, particle system and background
 * object of both themes and shows the end theme's light, at zero intensity, and its background. It
 * subscribes to the player's about-to-move event and applies the state for the current position at
 * once. Each move inside the band cancels running tweens and starts new ones toward values set by
 * the fraction of the band travelled. Particle emission switches themes at the halfway point.
 */
using UnityEngine;

public class ThemeTransition : MonoBehaviour
{

    public int ThemeStart;
    public int ThemeEnd;

    protected Light StartLight;
    protected Light EndLight;

    protected Material StartBackground;
    protected Material EndBackground;

    protected ParticleSystem StartPS;
    protected ParticleSystem EndPS;

    protected GameObject StartBackgroundGO;
    protected GameObject EndBackgroundGO;

    float transitionStartZ;
    float transitionEndZ;

    int LT_lightCurrent = 0;
    int LT_lightNext = 0;
    int LT_backgroundCurrent = 0;
    int LT_backgroundNext = 0;

    ParticleSystem.EmissionModule _pem;

    void Start()
    {
        StartLight = ThemeManager.Instance.m_Suns[ThemeStart];
        StartBackground = ThemeManager.Instance.m_BackgroundMaterials[ThemeStart];
        EndLight = ThemeManager.Instance.m_Suns[ThemeEnd];
        EndBackground = ThemeManager.Instance.m_BackgroundMaterials[ThemeEnd];

        StartPS = ThemeManager.Instance.m_ParticleSystems[ThemeStart];
        EndPS = ThemeManager.Instance.m_ParticleSystems[ThemeEnd];

        StartBackgroundGO = ThemeManager.Instance.m_BackgroundGO[ThemeStart];
        EndBackgroundGO = ThemeManager.Instance.m_BackgroundGO[ThemeEnd];

        transitionStartZ = this.transform.position.z;
        // For example, with CaseScale.z = 2 the band spans 40 units.
        transitionEndZ = transitionStartZ + 20 * GridElement.CaseScale.z;

        TransitionToTheme();
        // A duration of 0 snaps the lights and backgrounds to the current position. A player
        // outside the band leaves them unchanged.
        PlayerControl_Instance_OnMovableAboutToMove(PlayerControl.Instance.transform.position, 0);
    }

    public void TransitionToTheme()
    {
        float startLightIntensity = EndLight.intensity;
        // The end light starts dark so the tweens can fade it in.
        EndLight.intensity = 0;
        EndLight.gameObject.SetActive(true);
        EndBackgroundGO.SetActive(true);
        

        PlayerControl.Instance.OnMovableAboutToMove += PlayerControl_Instance_OnMovableAboutToMove;
    }

    void PlayerControl_Instance_OnMovableAboutToMove(Vector3 destinationRealWorld, float duration)
    {
        // Outside the band the last tweened state stays as it is.
        if (destinationRealWorld.z < transitionStartZ || destinationRealWorld.z > transitionEndZ)
        {
            return;
        }

        // With the band at z 100–140 and a destination at 110, factor = 10 / 40 = 0.25.
        float factor = (destinationRealWorld.z - transitionStartZ) / (transitionEndZ - transitionStartZ);
        factor = Mathf.Clamp01(factor);


        // Cancelling the stored tween ids stops older tweens from overwriting the new targets.
        LeanTween.cancel(LT_lightCurrent);
        LeanTween.cancel(LT_lightNext);
        LeanTween.cancel(LT_backgroundCurrent);
        LeanTween.cancel(LT_backgroundNext);

        LT_backgroundCurrent = LeanTween.value(gameObject, this.updateCurrentMaterial, StartBackground.color, new Color(1, 1, 1, 1 - factor), duration).id;
        // At factor 0.25 the start background goes to alpha 0.75 and its light to 0.9375, while
        // the end background goes to alpha 0.25 and its light to 0.3125.
        LT_lightCurrent = LeanTween.value(gameObject, this.updateCurrentLight, StartLight.intensity, 1.25f - factor * 1.25f, duration).id;
        LT_backgroundNext = LeanTween.value(gameObject, this.updateNextMaterial, EndBackground.color, new Color(1, 1, 1, factor), duration).id;
        LT_lightNext = LeanTween.value(gameObject, this.updateNextLight, EndLight.intensity, 1.25f * factor, duration).id;

		// From halfway on only the end theme's particles emit, and before that only the start
		// theme's.
		if (factor >= 0.5f)
		{
            _pem = StartPS.emission;
            _pem.enabled = false;
            _pem = EndPS.emission;
            _pem.enabled = true;
            EndPS.Play();
		}
		else
		{
			_pem = StartPS.emission;
			_pem.enabled = true;
			StartPS.Play();
            _pem = EndPS.emission;
            _pem.enabled = false;
		}

    }


    /// <summary>
    /// LeanTween.value calls these setters with each interpolated value.
    /// </summary>
    public void updateCurrentLight(float intensity)
    {
        StartLight.intensity = intensity;
    }
    public void updateNextLight(float intensity)
    {
        EndLight.intensity = intensity;
    }

    public void updateCurrentMaterial(Color color)
    {
        StartBackground.color = color;
    }
    public void updateNextMaterial(Color color)
    {
        EndBackground.color = color;
    }
}
