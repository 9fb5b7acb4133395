/*
 * Caches downloaded files on disk under persistentDataPath/FileCache: each download is written
 * into files/ under a random GUID name, and a JSON index file maps the source URL to that name.
 * Get looks the URL up in the index and hands the callback the local path, downloading through
 * UnityWebRequestHelper first when no cached file exists. The byte, Texture2D and Sprite overloads
 * each build on the previous one, reading the file, decoding it and wrapping it. The index is
 * reread from disk on every access and rewritten whole each time a non-empty download is stored.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class FileCache : MonoBehaviour {

    /// <summary>
    /// 文件缓存根目录
    /// </summary>
    private static string fileCacheRoot {
        get {
            // Both directory getters create their folder on first use, so callers can write into
            // the returned path without checking.
            DirectoryInfo info = new DirectoryInfo(Application.persistentDataPath + "/FileCache");
            if (!info.Exists) {
                info.Create();
            }
            return info.FullName;
        }
    }

    /// <summary>
    /// 文件索引
    /// </summary>
    private static FileInfo fileDir {
        get {
            return new FileInfo(fileCacheRoot + "/fileDir");
        }
    }

    /// <summary>
    /// 缓存根目录
    /// </summary>
    private static string filesRoot {
        get {
            DirectoryInfo info = new DirectoryInfo(fileCacheRoot + "/files");
            if (!info.Exists) {
                info.Create();
            }
            return info.FullName;
        }
    }

    /// <summary>
    /// 索引列表
    /// </summary>
    private static Dictionary<string, string> fileDic {
        get {
            Dictionary<string, string> dic = null;
            if (fileDir.Exists) {
                using (StreamReader sr = fileDir.OpenText()) {
                    // A missing or empty index file, which deserializes to null, yields an empty
                    // dictionary.
                    dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(sr.ReadToEnd());
                }
            }
            if (dic == null) {
                dic = new Dictionary<string, string>();
            }
            return dic;
        }
        set {
            using (StreamWriter sw = fileDir.CreateText()) {
                sw.Write(JsonConvert.SerializeObject(value));
            }
            // After saving the index, every file in files/ whose name is not a value in the index
            // is deleted, so assigning a dictionary without an entry also removes that entry's
            // file.
            DirectoryInfo dirInfo = new DirectoryInfo(filesRoot);
            List<string> list = new List<string>();
            foreach (FileInfo fileInfo in dirInfo.GetFiles()) {
                list.Add(fileInfo.Name);
            }
            foreach (var item in value) {
                list.Remove(item.Value);
            }
            foreach (string item in list) {
                File.Delete(filesRoot + "/" + item);
            }
        }
    }


    /// <summary>
    /// 设置全局缓存
    /// </summary>
    private static string Set(string key, byte[] bytes) {
        string name = Guid.NewGuid().ToString();
        string path = filesRoot + "/" + name;
        File.WriteAllBytes(path, bytes);
        // An empty download is still written and its path returned, but it is never indexed, so
        // the next index write deletes it and the URL is fetched again later.
        if (bytes.Length > 0) {
            Dictionary<string, string> dictionary = fileDic;
            dictionary[key] = name;
            fileDic = dictionary;
        }
        return path;
    }

    /// <summary>
    /// 获取文件路径
    /// </summary>
    /// <param name="url">文件地址</param>
    /// <param name="action">回调</param>
    public static void Get(string url, Action<string> action) {
        Dictionary<string, string> dictionary = fileDic;
        string path = filesRoot + "/";
        // With no index entry the path stays the bare directory, which File.Exists reports as
        // absent, so the download branch runs; an entry whose file was removed also downloads
        // again and gets a new GUID.
        if (!string.IsNullOrEmpty(url) && dictionary.ContainsKey(url)) {
            path += dictionary[url];
        }
        if (File.Exists(path)) {
            if (action != null) {
                action(path);
            }
        } else {
            UnityWebRequestHelper.Get(url, (res) => {
                if (action != null) {
                    action(Set(url, res.downloadHandler.data));
                }
            });
        }
    }
    /// <summary>
    /// 获取图片字节
    /// </summary>
    /// <param name="url">文件地址</param>
    /// <param name="action">回调</param>
    public static void Get(string url, Action<byte[]> action) {
        Get(url, (path) => {
            if (action != null) {
                action(File.ReadAllBytes(path));
            }
        });
    }

    /// <summary>
    /// 获取图片字节
    /// </summary>
    /// <param name="url">文件地址</param>
    /// <param name="action">回调</param>
    public static void Get(string url, Action<Texture2D> action) {
        Get(url, (bytes) => {
            if (action != null) {
                // LoadImage resizes the 0×0 texture to the image's real dimensions.
                Texture2D texture = new Texture2D(0, 0);
                texture.LoadImage(bytes);
                action(texture);
            }
        });
    }

    /// <summary>
    /// 获取图片字节
    /// </summary>
    /// <param name="url">文件地址</param>
    /// <param name="action">回调</param>
    public static void Get(string url, Action<Sprite> action) {
        Get(url, (texture) => {
            if (action != null) {
                // The sprite covers the whole texture with its pivot at the bottom-left corner.
                action(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero));
            }
        });
    }
}
