/// <summary>
/// A cell of a GroundLayout: ground (G), no ground (X), water (W), high ground (H), and the
/// beginning (CB) and end (CE) of a cascade.
/// </summary>
public enum GroundType
{
	G,
	X,
	W,
	H,
	CB,
	CE
}
