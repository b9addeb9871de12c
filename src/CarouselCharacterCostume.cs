/*
 * Builds a half-scale display copy of a gameplay costume under this carousel entry, and shows or
 * shakes a lock marker according to whether that costume is unlocked. Awake finds the lock child
 * and the CarouselElement, then instantiates linkedCostume as a child and re-ids the copy. Start
 * then syncs the lock, so linkedCostume must be assigned before Awake runs.
 */
using UnityEngine;

public class CarouselCharacterCostume : MonoBehaviour
{
	/// <summary>
	/// Linked costume will  be used to create UI representation of Character Costume
	/// </summary>
	[Header("Link Gameplay Costume Here")]
	public CharacterCostume linkedCostume;

	public CharacterCostume uiCostume { get; private set; }
	public CarouselElement carouselElement { get; private set; }

	public bool creationMode;
	public GameObject LockedGo;
	/// <summary>
	/// Id of the current shake tween, checked by ShakeLock so repeated taps do not stack shakes.
	/// </summary>
	private int tweenshake;
	private float ShakeDuration = 0.05f;

	public void Awake ()
	{
		if (transform.Find ("Character Lock") != null) {
			LockedGo = transform.Find ("Character Lock").gameObject;
		}

		if (carouselElement == null) {
			carouselElement = GetComponent <CarouselElement>();
		}
	
		if (uiCostume == null) {

			var go = GameObject.Instantiate(linkedCostume.gameObject);
			
			go.SetActive(true);
			
			var item_transform = go.transform;
			
			item_transform.SetParent(transform);
			item_transform.localPosition = Vector3.zero;
			item_transform.localRotation = Quaternion.identity;
			item_transform.localScale = Vector3.one * 0.5f;

			// GetComponentInChildren also searches this GameObject itself, so a CharacterCostume
			// placed here would be returned instead of the new copy.
			uiCostume = GetComponentInChildren<CharacterCostume>();
		
		
			if (uiCostume == null ) Debug.LogWarning("[" + gameObject.name +"] Unable To Find CharacterCostume in children");

		}

		if (linkedCostume != null && uiCostume != null ) {

			// The "ui" prefix keeps the display copy's unique id distinct from the gameplay
			// costume's id.
			uiCostume.ItemUniqueId = "ui" + linkedCostume.ItemRealId;

		} else {
			Debug.LogWarning(" [CarouselCharacterCostume] Linked costume is null");
		}
	}

	void Start ()
	{
		UpdateLock();
	}
	
	public void UpdateLock ()
	{
		if (LockedGo != null) {
			// Unlock state is read from the gameplay costume, not the display copy.
			if (linkedCostume.IsUnlocked) {
				LockedGo.SetActive(false);
			} 
			else LockedGo.SetActive(true);
		}
	}

	public void ShakeLock ()
	{
		SoundManager.Instance.Play(SoundManager.Instance.ShakeSound);
		
		if(!LeanTween.isTweening( tweenshake)){
			
			// Moves the lock 0.01 local units on X over 0.05 s and ping-pongs for three loops. The
			// sound above plays on every call, even while a shake is running.
			tweenshake = LeanTween.moveLocalX(LockedGo, 0.01f, ShakeDuration).setLoopPingPong(3).id;
			
		}	
	}


}
