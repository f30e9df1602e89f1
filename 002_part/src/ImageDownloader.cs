/*
 * Loads remote images as Texture2D objects keyed by the file name before any '@'. It tries three
 * sources in turn: an in-memory cache, a PNG file under AppConfig.pngCachePath, and a Downloader
 * for the cooked URL. Results are announced with their id through the static onImageLoaded signal.
 * The downloaders map holds one in-flight Downloader per id, so repeat requests while it runs are
 * ignored. Its entry is removed on success or failure, so a later request can start again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;


public class ImageDownloader
{

    static Dictionary<string, Texture2D> cache = new Dictionary<string, Texture2D>();
    static Dictionary<string, Downloader> downloaders = new Dictionary<string, Downloader>();

    public static readonly Signal2 onImageLoaded = new Signal2(typeof(string), typeof(Texture2D));

    public static void loadImage(string imageURL)
    {
        string id = imageId(imageURL);
        // A file found on disk yields a new texture that is dispatched but not added to the memory
        // cache.
        Texture2D existingImage = imageExists(id);

        if (existingImage != null)
            onImageLoaded.dispatch(id, existingImage);
        else
            downloadImage(imageURL, id);
    }

    public static void downloadIfNotExists(string imageURL)
    {
        string id = imageId(imageURL);
        Texture2D existingImage = imageExists(id);
        if (existingImage == null)
            downloadImage(imageURL, id);
        else if (!cache.ContainsKey(id) || cache[id] != existingImage)
            UnityEngine.Object.Destroy(existingImage);
    }

    public static void downloadImage(string imageURL)
    {
        downloadImage(imageURL, imageId(imageURL));
    }

    private static void downloadImage(string imageURL, string imageId)
    {
        if (downloaders.ContainsKey(imageId))
            return;

        Downloader d = addDownloader(imageId);
        d.loadFromCacheOrDownload(cachePath(imageId), cookURL(imageURL));
    }

    private static void finishDownload(string imageId, byte[] bytes)
    {
        if (!downloaders.ContainsKey(imageId))
            return;

        Downloader d = downloaders[imageId];
        d.complete.removeAll();
        d.failed.removeAll();
        downloaders.Remove(imageId);

        //cache
        var t = new Texture2D(4, 4, TextureFormat.RGBA32, false);
        t.LoadImage(bytes);

        cacheImage(imageId, t, bytes);

        onImageLoaded.dispatch(imageId, t);
    }

    private static void cacheImage(string imageId, Texture2D texture, byte[] bytes)
    {
        // If the id is already cached, the first texture stays cached and the new one is only
        // dispatched.
        if (!cache.ContainsKey(imageId))
            cache.Add(imageId, texture);
    }

    private static void downloadFailed(string imageId)
    {
        removeDownloader(imageId);
        downloaders.Remove(imageId);
    }

    public static void clearCache()
    {
        foreach (string imageId in cache.Keys)
        {
            UnityEngine.GameObject.Destroy(cache[imageId]);
        }
        cache.Clear();

        // Detaching the listeners means downloads still running finish without reaching
        // finishDownload.
        foreach (string imageId in downloaders.Keys)
            removeDownloader(imageId);

        downloaders.Clear();
    }

    private static Downloader addDownloader(string imageId)
    {
        var d = new Downloader();
        d.complete.add((Action<byte[]>)delegate (byte[] bytes) { finishDownload(imageId, bytes); });
        d.failed.add((Action)delegate () { downloadFailed(imageId); });
        downloaders.Add(imageId, d);
        return d;
    }

    private static void removeDownloader(string imageId)
    {
        if (!downloaders.ContainsKey(imageId))
            return;

        Downloader d = downloaders[imageId];
        d.complete.removeAll();
        d.failed.removeAll();
    }

    public static Texture2D imageExists(string imageId)
    {
        // A destroyed texture compares equal to null, so a cleared entry falls back to the disk
        // file.
        if (cache.ContainsKey(imageId) && cache[imageId] != null)
            return cache[imageId];

        try
        {
            var bytes = File.ReadAllBytes(cachePath(imageId));
            var t = new Texture2D(4, 4, TextureFormat.RGBA32, false);
            t.LoadImage(bytes);
            return t;
        }
        catch (Exception e)
        {
            // Any read or decode failure, such as a missing file, is reported as no image.
            return null;
        }
    }

    public static string imageId(string imageURL)
    {
        return imageURL.Substring(imageURL.LastIndexOf("/") + 1).Split("@"[0])[0];
    }

    private static string imageName(string imageId)
    {
        return imageId + "@" + tk2dSystem.CurrentPlatform + ".png";
    }

    private static string cachePath(string imageId)
    {
        return AppConfig.pngCachePath + imageName(imageId);
    }

    private static string cookURL(string imageURL)
    {
        imageURL = imageURL.Replace("{OS}", "iOS");
        imageURL = imageURL.Replace("{RES}", tk2dSystem.CurrentPlatform);
        return imageURL;
    }
}
