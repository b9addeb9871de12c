/*
 * Remote configuration record that Unity's JsonUtility turns into JSON and reads back. Its error
 * state comes from the AWS result base type.
 */
using UnityEngine;

[System.Serializable]
public class Config : AWSManager.AWSResult {

    public string version;

    public int param_int;
    public double param_float;

    public string SaveToJsonString()
    {
        return JsonUtility.ToJson(this);
    }

    public static Config CreateFromJSON(string jsonString)
    {
        return JsonUtility.FromJson<Config>(jsonString);
    }
}
