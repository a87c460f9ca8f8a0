// Import modules
using System.Collections;
using System.IO;
using Firebase.Analytics;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using VoxelBusters.InstagramKit;
using VoxelBusters.InstagramKit.Common.Utility;

using static ButtonManager;


public class InstagramManager : MonoBehaviour
{
    public ButtonManager buttonManager_script;

    public HelpButton_RemoteConfigData helpButton_data;

    /// <summary>
    /// Encoded to photo.png on each share. That file becomes the story background only when no
    /// screenshot path has been stored.
    /// </summary>
    public Texture2D textureInsta = null;
    private const string imageName = "photo.png";

    //screenShot path
    private string screenShotPath;

    //sticker data

    public Texture2D stickerImage = null;
    private const string stickerName = "sticker.png";

    public Texture2D stickerDownload = null;
    private const string stickerDownloadName = "stickerDownload.png";


    /// <summary>
    /// True only when the downloaded sticker file exists and the saved flag is set. If the file is
    /// missing, the bundled sticker is used instead.
    /// </summary>
    private bool isStickerDownloaded
    {
        get
        {
            if (File.Exists(FilePath_stickerDownload()))
            {
                return PlayerPrefsX.GetBool("StickerDownload");
            }


            return false;
        }
        set
        {
            PlayerPrefsX.SetBool("StickerDownload", value);
        }
    }




    /// <summary>
    /// The download coroutine runs on the caller, so its lifetime follows that MonoBehaviour.
    /// Nothing is fetched when the remote sticker list is empty.
    /// </summary>
    public void FirstTimeCheck(MonoBehaviour caller)
    {

        if (helpButton_data.data.instagramStickers.Count > 0)
        {
            caller.StartCoroutine(DownloadImage(helpButton_data.currentInstagramStickerUrl));
        }


    }






    public void Button_SaveImage()
    {
        IsAvailable();
        SaveImage(textureInsta, imageName);
    }


    public void Button_SaveSticker()
    {
        IsAvailable();
        SaveSticker(stickerImage, stickerName);
    }

    public void Button_SendStory()
    {
        IsAvailable();

        ///screenshot
        buttonManager_script.BlinkButtons(false);

        // The blinking buttons are switched off before the coroutine captures the screen, and
        // switched back on after the capture.
        StartCoroutine(SaveScreenshot());
    }



    private void ShareFunction()
    {
        // Order matters: the image and sticker files are written before ShareImage reads their
        // paths.
        Button_SaveImage();

        Button_SaveSticker();

        ShareImage(FilePath_image());
    }












    //##########################################

    // Setup
    public void IsAvailable()
    {
        // Query status
        bool success = InstagramKitManager.IsAvailable();

        // Display status
        string message = success ? "Instagram Kit is available!" : "Instagram Kit is not available. Instagram app may not be installed.";
        // The availability result is only logged; callers carry on either way.
        Debug.Log(">>> " + message);
    }





    // Save file
    private void SaveImage(Texture2D image, string saveName)
    {
        // Convert to bytes
        byte[] bytes = null;

        // The file name's ending picks the encoder. The constant names used here end in png, so
        // PNG bytes are written.
        if (saveName.EndsWith("png"))
        {
            bytes = image.EncodeToPNG();
        }
        else
        {
            bytes = image.EncodeToJPG();
        }

        // Save bytes
        FileOperations.WriteAllBytes(Application.persistentDataPath + "/" + saveName, bytes);

        Debug.Log(">>> save image: " + FilePath_image());
    }


    private void SaveSticker(Texture2D image, string saveName)
    {

        // Convert to bytes
        byte[] bytes = null;

        if (saveName.EndsWith("png"))
        {
            bytes = image.EncodeToPNG();
        }
        else
        {
            bytes = image.EncodeToJPG();
        }

        // Save bytes
        FileOperations.WriteAllBytes(Application.persistentDataPath + "/" + saveName, bytes);

        Debug.Log(">>> save sticker: " + FilePath_sticker());
    }






    // Path of file
    private string FilePath_image()
    {
        // Once SaveScreenshot has stored a path, the screenshot replaces photo.png as the story
        // background.
        string path = (!string.IsNullOrEmpty(screenShotPath)) ? screenShotPath : Application.persistentDataPath + "/" + imageName;

        Debug.Log(">>> FilePath_image : " + path);
        return path;
    }

    private string FilePath_sticker()
    {
        return Application.persistentDataPath + "/" + stickerName;
    }





    private string FilePath_stickerDownload()
    {
        return Application.persistentDataPath + "/" + stickerDownloadName;
    }









    // Share operation
    private void ShareImage(string filePath)
    {
        // Define your story post object
        StoryContent storyContent = new StoryContent(FilePath_image(), false);
        // The sticker comes from the downloaded file when available, otherwise from sticker.png
        // written by Button_SaveSticker.
        Sticker sticker = GetSticker();
        string attachmentURL = GetAttachmentURL();


        storyContent.SetSticker(sticker);
        storyContent.SetAttachmentUrl(attachmentURL);






        //----------------------

        // Share story
        InstagramKitManager.Share(storyContent, OnShareComplete);
    }


    // Share complete callback
    private void OnShareComplete(bool success, string error)
    {
        // Display status
        string status = success ? "Successfully Shared" : "Failed to share " + error;

        Debug.Log(">>> Instagram " + status);



        // Analytics are recorded only for a successful share, tagged with the current level.
        if (success)
        {
            GameAnalytics.NewDesignEvent("help:instaStory:" + StartManager.levelNum_current.ToString());
            FirebaseAnalytics.LogEvent("instaStory");
        }
    }



















    public void Button_changeScene(int sceneNum)
    {
        // Loads a scene by its build index.
        SceneManager.LoadScene(sceneNum);
    }



    //---------------------------

    private Sticker GetSticker()
    {
        return new Sticker(isStickerDownloaded ? FilePath_stickerDownload() : FilePath_sticker());
    }

    private string GetAttachmentURL()
    {
        // The attachment link comes from remote config.
        return helpButton_data.instagramLink;
    }

    //##########################################









    //##########################################



    //=========================


    //Save screenshot
    private IEnumerator SaveScreenshot()
    {
        // The short wait and the end-of-frame yield make the capture use a fully rendered frame
        // after the buttons stop blinking.
        yield return new WaitForSeconds(0.3f);
        yield return new WaitForEndOfFrame();


        screenShotPath = EasyMobile.Sharing.SaveScreenshot("screenshot");

        buttonManager_script.BlinkButtons(true);

        ShareFunction();
    }







    //=========================

    //Download

    private IEnumerator DownloadImage(string MediaUrl)
    {
        Debug.Log(">>> downloadImage start : " + MediaUrl);

        // An empty URL ends the coroutine without changing the saved flag.
        if (string.IsNullOrEmpty(MediaUrl))
        {
            Debug.LogError(">>> sticker link is EMPTY ");
            yield break;
        }

        UnityWebRequest request = UnityWebRequestTexture.GetTexture(MediaUrl);


        yield return request.SendWebRequest();

        if (request.isNetworkError || request.isHttpError)
            Debug.Log(request.error);
        else
        {
            // Only a successful request saves the file and sets the flag. Errors are only logged
            // and leave the earlier state as it was.
            stickerDownload = ((DownloadHandlerTexture)request.downloadHandler).texture;

            SaveDownloadSticker(stickerDownload, stickerDownloadName);

            isStickerDownloaded = true;
        }
        // The request is disposed on both the error and success paths.
        request.Dispose();


    }

    private void SaveDownloadSticker(Texture2D image, string saveName)
    {

        // Convert to bytes
        byte[] bytes = null;

        if (saveName.EndsWith("png"))
        {
            bytes = image.EncodeToPNG();
        }
        else
        {
            bytes = image.EncodeToJPG();
        }

        // Save bytes
        FileOperations.WriteAllBytes(Application.persistentDataPath + "/" + saveName, bytes);

        Debug.Log(">>> save sticker: " + FilePath_sticker());
    }

}
