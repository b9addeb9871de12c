using System;

/// <summary>
/// One mission's result; a CompletionTime of -1 means no time was recorded.
/// </summary>
[Serializable]
public class MissionResult
{
	public string MissionUniqueId;
	public bool Completed = false;
	public bool CompletedNoKill = false;
	public float CompletionTime = -1;

	public MissionResult(string id)
	{
		MissionUniqueId = id;
	}
}
