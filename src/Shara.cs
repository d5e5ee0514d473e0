/*
 * Shares a screenshot and a text message through Android's send intent. OnShareTextWithImage
 * records the click, builds a message from the system language and the saved best score, then
 * starts Share_2. Share_2 reads message, which is set before the coroutine starts. Share_2 renders
 * the camera into an offscreen texture at screen size, saves it as a PNG in persistent storage,
 * and starts an ACTION_SEND chooser with the text and file. The component subscribes to the
 * screenshot-saved event while enabled and unsubscribes when disabled; the handler is empty.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class Shara : MonoBehaviour
{
    private string message;
    public GameObject watermark;
    public Camera camera;

    public void OnEnable()
    {
        ScreenshotHandler.ScreenshotFinishedSaving += this.ScreenshotSaved;
    }

    void OnDisable()
    {
        ScreenshotHandler.ScreenshotFinishedSaving -= this.ScreenshotSaved;
    }

    void ScreenshotSaved()
    {
    }

    private IEnumerator Share_2()
    {
        // Waits until the frame is done rendering before capturing.
        yield return new WaitForEndOfFrame();
                RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
                camera.targetTexture = rt;
                Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
                camera.Render();
                RenderTexture.active = rt;
                screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
                // Detaches the camera and the active render texture before destroying rt, so
                // neither keeps pointing at the freed texture.
                camera.targetTexture = null;
                RenderTexture.active = null;
                Destroy(rt);

        // The PNG bytes replace any earlier Screenshot.png at the same path.
        byte[] bytes = screenShot.EncodeToPNG();
        Destroy(screenShot);
        string path = Application.persistentDataPath + "/Screenshot.png";
        File.WriteAllBytes(path, bytes);
        yield return new WaitForEndOfFrame();
        //Create Instance of class or widget
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "image/*");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"),
            "The Archers 2");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"),
            "The Archers 2");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", path);
        // Builds a file URI from the saved path to attach as the stream.
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
        // The image is attached only if the file exists; otherwise the intent carries just the
        // text.
        if (File.Exists(path))
        {
            Debug.Log("File.Exists");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        }
        else
        {
            Debug.Log("File null");
        }
        // The intent is launched from Unity's current Android activity.
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }


    public void OnShareTextWithImage()
    {
        My_GoogleAnalytics.Instance.Click_Button_Share();
        Debug.Log("Media Share");
        string url = "https://fruitarcher.example/app";
        int bestScore = ScoreController.Instance.bestScoreCount;
        // Russian, Ukrainian and Belarusian systems get a Russian-language message, and all others
        // get English.
        if (Application.systemLanguage == SystemLanguage.Russian ||
            Application.systemLanguage == SystemLanguage.Ukrainian ||       
			Application.systemLanguage == SystemLanguage.Belarusian)
        {
            // A best score of 0 or less leaves the record out of the message.
            if (bestScore > 0)
            {
                message = "Fruit Archer – отличная игра!\n" +
                          "Мой рекорд " + bestScore + "! " +
                          "\n" + url + " \n#FruitArcher";
            }
            else
            {
                message = "Fruit Archer – отличная игра!\n" +
                          "Ее можно найти в Google Play " +
                          "\n" + url + " \n#FruitArcher";
            }
        }
        else
        {
            if (bestScore > 0)
            {
                message = "My record in game #FruitArcher is " + bestScore + " " +
                          "\nTry to beat it! \n" + url;
            }
            else
            {
                message = "Fruit Archer - a great game.\n" +
                          "You can find it in Google Play " +
                          "\n" + url;
            }
        }

        Debug.Log("message = " + message);
        // message is assigned before the coroutine starts, so Share_2 sends the text built here.
        StartCoroutine(Share_2());
    }
}
