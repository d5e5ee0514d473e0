// Stand-in for the screenshot plugin: the event that it raises once a screenshot of its own is saved.
using System;

public static class ScreenshotHandler
{
#pragma warning disable 67 // raised by the plugin's own capture, which the game does not call
    public static event Action ScreenshotFinishedSaving;
#pragma warning restore 67
}
