/// <summary>
/// How loud a sound is: the value is how many grid cases away a guard still hears it.
/// </summary>
public enum SoundLoudness
{
	LOW = 2,
	MEDIUM = 4,
	HIGH = 8
}
