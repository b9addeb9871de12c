/*
 * Holds the suns, sun intensities, background materials, particle systems and background objects
 * of each theme in parallel lists indexed by theme number. ShowThemeInstantly(int) dims every sun,
 * makes every background transparent and stops every particle system, then turns on only the
 * chosen index. The enum overload maps NORMAL, NIGHT, SNOW and MYSTIC to 0–3.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThemeManager : MonoBehaviour
{

    public static ThemeManager Instance;

    /// <summary>
    /// All lists must share the same theme order and hold at least i+1 entries, or the indexing
    /// throws.
    /// </summary>
    public List<Light> m_Suns = new List<Light>();
    public List<float> m_SunsLightIntensity = new List<float>();
    public List<Material> m_BackgroundMaterials = new List<Material>();
    public List<ParticleSystem> m_ParticleSystems = new List<ParticleSystem>();
    public List<GameObject> m_BackgroundGO = new List<GameObject>();

    ParticleSystem.EmissionModule _pem;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {

    }

    public void ShowThemeInstantly(int i)
    {
        foreach (Light s in m_Suns)
        {
            s.intensity = 0;
        }
        m_Suns[i].gameObject.SetActive(true);
        m_Suns[i].intensity = m_SunsLightIntensity[i];
        foreach (Material m in m_BackgroundMaterials)
        {
            m.color = new Color(1, 1, 1, 0);
        }
        m_BackgroundMaterials[i].color = Color.white;

		foreach (ParticleSystem p in m_ParticleSystems)
		{
			p.Stop();
			// EmissionModule is a struct handle, but setting enabled through the copy still
			// changes the particle system.
			_pem = p.emission;
			_pem.enabled = false;
		}
		_pem = m_ParticleSystems[i].emission;
		_pem.enabled = true;
		m_ParticleSystems[i].Play();
    }

    public void ShowThemeInstantly(MapThemes m)
    {
        switch (m)
        {
            case MapThemes.NORMAL:
                ShowThemeInstantly(0);
                break;
            case MapThemes.NIGHT:
                ShowThemeInstantly(1);
                break;
            case MapThemes.SNOW:
                ShowThemeInstantly(2);
                break;
            case MapThemes.MYSTIC:
                ShowThemeInstantly(3);
                break;
            // Any other theme value changes nothing.
            default:
                break;
        }
    }
}
