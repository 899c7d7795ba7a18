using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets its Text to the key's text in the table when enabled.
/// </summary>
public class TextLocalizer : MonoBehaviour
{
    public string key;
    public string table;

    void OnEnable()
    {
        GetComponent<Text>().text = TextManager.GetLocalizedText(key, table);
    }
}
