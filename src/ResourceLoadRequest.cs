/*
 * Asset load request backed by Unity Resources: StartJob either loads at once and stores the
 * asset, or starts Resources.LoadAsync and keeps the request.
 */
using UnityEngine;

namespace Vellatix {
public class ResourceLoadRequest<T> : AssetLoadRequest<T> where T : Object
{
    private T _asset;
    private bool _done;

    private ResourceRequest _request;

    public ResourceLoadRequest(string path, bool immediate) : base(path, immediate)
    {
    }

    /// <summary>
    /// In asynchronous mode both done and result read the request that StartJob creates, so
    /// StartJob must run first.
    /// </summary>
    public override bool done                                  { get { return immediate ? _done : _request.isDone; } }

    public override T result                                { get { return immediate ? _asset : (T)_request.asset; } }

    public override bool StartJob()
    {
        if (immediate)
        {
            _asset = Resources.Load<T>(path);
            _done = true;
        }
        else
        {
            _request = Resources.LoadAsync<T>(path);
        }

        return true;
    }
}
}
