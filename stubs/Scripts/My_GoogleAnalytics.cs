// Stand-in for the analytics service: it prints each event that it is sent.
using UnityEngine;

public class My_GoogleAnalytics
{
    public static readonly My_GoogleAnalytics Instance = new My_GoogleAnalytics();

    public void What_Scene_Enter(string sceneName)
    {
        Debug.Log("analytics: What_Scene_Enter " + sceneName);
    }

    public void Click_Button_Share()
    {
        Debug.Log("analytics: Click_Button_Share");
    }

    public void Button_Stop_Session()
    {
        Debug.Log("analytics: Button_Stop_Session");
    }
}
