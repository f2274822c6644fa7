/*
 * Loads a picture from a url into a Sprite, one frame later as a download would arrive. Only
 * local "file://" urls can be read here: a PNG file that exists gives a Sprite of its size named
 * after the file; a missing or unreadable file, or any other url, gives null to the callback.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

public class WWWResouceMannager : SingleObject<WWWResouceMannager>
{
    private const string FileUrlHead = "file://";

    public void LoadSprite(string url, UnityAction<Sprite> callback)
    {
        StartCoroutine(DoLoadSprite(url, callback));
    }

    private IEnumerator DoLoadSprite(string url, UnityAction<Sprite> callback)
    {
        yield return null;
        Sprite sprite = ReadSprite(url);
        if (callback != null)
        {
            callback(sprite);
        }
    }

    private Sprite ReadSprite(string url)
    {
        if (string.IsNullOrEmpty(url) || !url.StartsWith(FileUrlHead, StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }
        string path = url.Substring(FileUrlHead.Length);
        if (!File.Exists(path))
        {
            return null;
        }

        int width, height;
        if (!ReadPngSize(File.ReadAllBytes(path), out width, out height))
        {
            return null;
        }
        Texture2D texture = new Texture2D(width, height);
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        sprite.name = Path.GetFileNameWithoutExtension(path);
        return sprite;
    }

    // A PNG starts with an 8-byte signature, then the IHDR chunk whose data begins with the width
    // and height as big-endian 32-bit numbers (bytes 16-23).
    private static bool ReadPngSize(byte[] bytes, out int width, out int height)
    {
        width = 0;
        height = 0;
        byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
        if (bytes.Length < 24)
        {
            return false;
        }
        for (int i = 0; i < signature.Length; i++)
        {
            if (bytes[i] != signature[i])
            {
                return false;
            }
        }
        if (bytes[12] != 'I' || bytes[13] != 'H' || bytes[14] != 'D' || bytes[15] != 'R')
        {
            return false;
        }
        width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
        height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
        return width > 0 && height > 0;
    }
}
