using UnityEngine;

public class CostumeMaker : MonoBehaviour {


	/// <summary>
	/// Inspector fields; Start does nothing with them.
	/// </summary>
	public bool ENABLE = false;
	public CarouselCharacterCostume costume;

	// Use this for initialization
	void Start () {
		
		}
	}
