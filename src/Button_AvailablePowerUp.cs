using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD button of the held power-up: shows its icon while one is held, uses it when pressed and
/// shakes when it can't be used yet. A picked power-up flies to WorldPosition.
/// </summary>
public class Button_AvailablePowerUp : MonoBehaviour
{
	public static Button_AvailablePowerUp Instance;

	public Image m_Icon;
	/// <summary>
	/// One icon a power-up, in PowerUpType order.
	/// </summary>
	public Sprite[] PowerUpIcons = new Sprite[0];

	public float ShakeDuration = 0.05f;
	public float ShakeAmplitude = 10f;
	private int tweenshake = -1;

	public Vector3 WorldPosition
	{
		get
		{
			return transform.position;
		}
	}

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		// Subscribed here, after PowerUpManager.Awake has cleared the event.
		PowerUpManager.OnPowerUpChange += UpdateIcon;
		UpdateIcon();
	}

	void OnDestroy()
	{
		PowerUpManager.OnPowerUpChange -= UpdateIcon;
	}

	public void UpdateIcon()
	{
		PowerUp held = PowerUpManager.Instance.AvailablePowerUp;
		m_Icon.enabled = held != null;
		if (held != null && (int)held.Type >= 0 && (int)held.Type < PowerUpIcons.Length)
		{
			m_Icon.sprite = PowerUpIcons[(int)held.Type];
		}
	}

	/// <summary>
	/// What pressing the button does.
	/// </summary>
	public void OnClick()
	{
		PowerUpManager.Instance.TryUseAvailablePowerUp();
	}

	public void Shake()
	{
		SoundManager.Instance.Play(SoundManager.Instance.ShakeSound);

		// Repeated presses while shaking do not stack tweens.
		if (!LeanTween.isTweening(tweenshake))
		{
			tweenshake = LeanTween.moveLocalX(gameObject, transform.localPosition.x + ShakeAmplitude, ShakeDuration).setLoopPingPong(3).id;
		}
	}
}
