/*
 * Caches downloaded textures by URL. A first request with load set adds an entry and starts the
 * download, returning null until the texture arrives. When it arrives, the static dataChanged
 * event fires so listeners can ask again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class RemotePictureCache : MonoBehaviour
    {
        public static event Action dataChanged;

        Dictionary<string, PictureData> _cache = new Dictionary<string, PictureData>();

        public Texture2D GetTexture(string url, bool load)
        {
            PictureData data;
            // A pending entry is found too, so repeat calls return null without starting a second
            // download.
            if (_cache.TryGetValue(url, out data))
                return data.texture;

            if (load)
            {
                data = new PictureData();
                data.url = url;
                _cache.Add(url, data);
                StartCoroutine(C_LoadTexture(data));
            }

            return null;
        }

        IEnumerator C_LoadTexture(PictureData data)
        {
            var www = new WWW(data.url);
            yield return www;

            var texture = www.texture;
            www.Dispose();
            data.texture = texture;
            CommonUtils.SafeInvoke(dataChanged);
        }

        class PictureData
        {
            public string url;
            public bool loaded;
            public Texture2D texture;
        }
    }
}
