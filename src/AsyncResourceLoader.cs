/*
 * Loads a Resources asset asynchronously through a throwaway GameObject that hosts the coroutine.
 * The loaded asset goes to the callback, and then the host destroys itself.
 */
using System;
using System.Collections;
using UnityEngine;

namespace net.fendenor.mobile.evliya
{
public class AsyncResourceLoader : MonoBehaviour {

    public static void LoadAsync(string path, Action<object> callback) {
        GameObject loaderObject = new GameObject();
        var loader = loaderObject.AddComponent<AsyncResourceLoader>();
        loader.LoadAsyncInternal(path, callback);
    }

    public void LoadAsyncInternal(string path, Action<object> callback) {
        StartCoroutine(Loader(path, callback));
    }

    private IEnumerator Loader(string path, Action<object> callback) {
        ResourceRequest request = Resources.LoadAsync(path);
        // Yielding the request suspends the coroutine until loading finishes, so request.asset is
        // ready here.
        yield return request;
        callback(request.asset);
        Destroy(gameObject);
    }
}
}
