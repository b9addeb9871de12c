/*
 * Saves a texture as a PNG in the app's persistent data folder and, outside the editor, hands it
 * to Android through a send intent built with JNI calls. Callers use shareImage on the static
 * Instance, which stores the texture and score and starts the share unless one is already marked
 * in progress.
 */
using UnityEngine;
using System;
using System.IO;

public class ShareImage : MonoBehaviour
{
    public static ShareImage Instance;

    Texture2D texToShare;
    int scoreToShare;

    bool isProcessing = false;

    string shareText = "Check out my #RogueNinja Highscore!";
    string gameLink = "Download the game at http://get.example/RogueNinja";
    string subject = "Rogue Ninja";
    string imageName = "your image name";

    void Awake()
    {
        Instance = this;
    }
    
    public void shareImage(Texture2D t, int score)
    {
        scoreToShare = score; 
        texToShare = t;
        if (!isProcessing)
        {
            ShareScreenshotAndroid();
        }
    }

    void ShareScreenshotAndroid()
    {
        isProcessing = true;

        //Save the screenshot
        byte[] bytes = texToShare.EncodeToPNG();
        // The file name is a timestamp with one-second resolution, so two shares within the same
        // second write to the same file.
        string filename = Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        Debug.Log(filename);
        System.IO.File.WriteAllBytes(filename, bytes);

        // In the editor only the file is written, because the JNI calls need an Android player.
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + filename);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText+gameLink);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            // startActivity is called on Unity's current activity, which passes the intent to
            // Android.
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }

        isProcessing = false;

    }
}
