/*
 * Passes a link on to Application.OpenURL without change.
 */
using UnityEngine;

public static class WebTools
{
    public static void OpenURL(string url)
    {
        Application.OpenURL(url);
    }
}
