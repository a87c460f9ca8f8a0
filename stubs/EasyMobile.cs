// Stand-in for EasyMobile's Sharing: an image share is saved as a PNG in the data folder and
// appended to share.log (files, text); a screenshot is a blank PNG in the data folder.
using System.IO;
using UnityEngine;

namespace EasyMobile
{
    public static class Sharing
    {
        static string SavePng(byte[] png, string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename + ".png");
            File.WriteAllBytes(path, png);
            return path;
        }

        /// <summary>Returns the path of the saved PNG.</summary>
        public static string SaveScreenshot(string filename)
        {
            return SavePng(new Texture2D(Screen.width, Screen.height).EncodeToPNG(), filename);
        }

        public static void ShareTexture2D(Texture2D tt, string filename, string message = "", string subject = "")
        {
            string line = "EasyMobile: share";
            if (tt != null)
                line += " files=" + SavePng(tt.EncodeToPNG(), filename);
            if (!string.IsNullOrEmpty(message))
                line += " text=" + message;
            if (!string.IsNullOrEmpty(subject))
                line += " subject=" + subject;
            ServiceLog.Append(ServiceLog.Share, line);
        }
    }
}
