using System;

/// <summary>
/// The ground of a map section: one row a lateral case (x), each with one cell a case along z.
/// MapSection.BuildGroundFromGroundLayout builds the blocks from it.
/// </summary>
[Serializable]
public class GroundLayout
{
	[Serializable]
	public class Row
	{
		public GroundType[] cells;
	}

	public Row[] rows;

	/// <summary>
	/// A flat ground as wide as a section and as long as a default section.
	/// </summary>
	public GroundLayout() : this(MapSection.AmplitudeX, 10)
	{
	}

	public GroundLayout(int rowCount, int cellCount)
	{
		rows = new Row[rowCount];
		for (int i = 0; i < rowCount; i++)
		{
			rows[i] = new Row();
			rows[i].cells = new GroundType[cellCount];
		}
	}
}
