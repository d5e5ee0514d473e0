// Stand-in for the ad banner service: it prints each call that it is sent.
using UnityEngine;

public class Banners_Controller
{
    public static readonly Banners_Controller Instance = new Banners_Controller();

    public void Exit_In_Main()
    {
        Debug.Log("ads: Exit_In_Main");
    }
}
