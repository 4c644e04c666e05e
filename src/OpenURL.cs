/*
 * Exposes Application.OpenURL as a public method taking the target URL string.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
    public void openURL(string url)
    {
        Application.OpenURL(url);
    }
}
