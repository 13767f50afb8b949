// Stand-in for the CaptureAndSave plug-in: takes a picture of the screen and stores it in the device's photo
// album. Here the album is the folder <Application.persistentDataPath>/Album/ and the picture is a blank frame
// of the region's size (there is no renderer), written as <Picture_timestamp>.jpg or .png.
using System;
using System.IO;
using UnityEngine;

public enum ImageType { JPG, PNG }

public class CaptureAndSave : MonoBehaviour
{
    /// <summary>The album folder the pictures go into.</summary>
    public static string AlbumPath { get { return Path.Combine(Application.persistentDataPath, "Album"); } }

    /// <summary>Captures the screen region (x, y from the bottom left, w x h pixels) and saves it to the album.</summary>
    public void CaptureAndSaveToAlbum(int x, int y, int w, int h, ImageType imageType = ImageType.JPG)
    {
        var texture = new Texture2D(w, h, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(x, y, w, h), 0, 0);
        texture.Apply();
        byte[] bytes = imageType == ImageType.PNG ? texture.EncodeToPNG() : texture.EncodeToJPG();

        Directory.CreateDirectory(AlbumPath);
        string extension = imageType == ImageType.PNG ? ".png" : ".jpg";
        string stamp = DateTime.Now.ToString("yyyyMMdd_HHmmss_fff");
        string path = Path.Combine(AlbumPath, "Picture_" + stamp + extension);
        for (int i = 1; File.Exists(path); i++) path = Path.Combine(AlbumPath, "Picture_" + stamp + "_" + i + extension);
        File.WriteAllBytes(path, bytes);
        Debug.Log("CaptureAndSave: picture saved to " + path);
    }
}
