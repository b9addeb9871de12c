/*
 * Stores the five constructor arguments in a new array, in argument order, at indices 0 to 4.
 */
using UnityEngine;

public class LongRunBonusLocalizedDescription
{
    public string[] Descriptions;

    public LongRunBonusLocalizedDescription(string EN, string FR, string ES, string IT, string DE)
    {
        Descriptions = new string[5];
        Descriptions[0] = EN;
        Descriptions[1] = FR;
        Descriptions[2] = ES;
        Descriptions[3] = IT;
        Descriptions[4] = DE;
    }
}
