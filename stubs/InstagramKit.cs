// Stand-in for Voxel Busters' Instagram Kit: a story share is appended to share.log in the data
// folder (its files, sticker and link); a story whose file is missing fails.
using System;
using System.IO;

namespace VoxelBusters.InstagramKit
{
    public class Sticker
    {
        public readonly string filePath;

        public Sticker(string filePath)
        {
            this.filePath = filePath;
        }
    }

    public class StoryContent
    {
        public readonly string filePath;
        public Sticker sticker;
        public string attachmentUrl;

        public StoryContent(string filePath, bool isVideo)
        {
            this.filePath = filePath;
        }

        public void SetSticker(Sticker sticker)
        {
            this.sticker = sticker;
        }

        public void SetAttachmentUrl(string url)
        {
            attachmentUrl = url;
        }
    }

    public static class InstagramKitManager
    {
        public static bool IsAvailable() => true;

        public static void Share(StoryContent content, Action<bool, string> onComplete)
        {
            if (!File.Exists(content.filePath))
            {
                onComplete?.Invoke(false, "file not found: " + content.filePath);
                return;
            }
            // Writes a line to the share log instead of handing the story to Instagram.
            ServiceLog.Append(ServiceLog.Share, "InstagramKit: story files=" + content.filePath +
                (content.sticker != null ? " sticker=" + content.sticker.filePath : "") +
                (!string.IsNullOrEmpty(content.attachmentUrl) ? " link=" + content.attachmentUrl : ""));
            onComplete?.Invoke(true, null);
        }
    }
}

namespace VoxelBusters.InstagramKit.Common.Utility
{
    public static class FileOperations
    {
        public static void WriteAllBytes(string path, byte[] bytes) => File.WriteAllBytes(path, bytes);
    }
}
