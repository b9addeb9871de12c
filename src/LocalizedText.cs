/*
 * Links a UI Text on the same object to a table key: the manager reads its current text as the
 * default value and writes translated text back through SetValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    public string UniqueId;

    public void AttributeUniqueId()
    {
        if (string.IsNullOrEmpty(UniqueId))
            UniqueId = System.Guid.NewGuid().ToString();
    }

    public void AttributeUniqueId(string id)
    {
        UniqueId = id;
    }

    public string DefaultValue
    {
        get
        {
            return GetComponent<Text>().text;
        }
    }

    public void SetValue(string value)
    {
        GetComponent<Text>().text = value;
    }
}
