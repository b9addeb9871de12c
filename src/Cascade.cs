using UnityEngine;

/// <summary>
/// Marks the beginning or end block of a cascade; MapSection leaves it out of the height map, so
/// the water block on the same case gives the height.
/// </summary>
public class Cascade : MonoBehaviour {


}
