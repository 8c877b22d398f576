/*
 * Base MonoBehaviour for components that react to data sources. In Awake it runs Init, collects
 * its sources from GetDataSources and registers itself with each source's receiver list; OnDestroy
 * unregisters it again. A source reaches this component through UpdateReceiver, which proceeds
 * only when every source reports enabled or the subclass allows updates while disabled, then runs
 * OnUpdateReceiver and raises receiverUpdated. Enabling the component also requests an update, but
 * only once initialization has succeeded.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

#pragma warning disable 618

namespace Vellatix.Binding
{
public abstract class DataReceiver : MonoBehaviour, IDataReceiver
{
    /// <summary>
    /// Ordering key for each source's receiver list; receivers with lower values are updated first.
    /// </summary>
    public int priority;

    public event Action receiverUpdated;
    
    private IDataSource[] _dataSources;

    [NonSerialized] private bool _initialized;
    [NonSerialized] private bool _awaked;

    public bool initialized                                  { get { return _initialized; } }
    

    public virtual bool canUpdateDisabled
    {
        get { return false; }
    }

    public bool allSourcesEnabled
    {
        get
        {
            if (_dataSources == null)
            {
                return false;
            }

            for (int i = 0; i < _dataSources.Length; i++)
            {
                if (!_dataSources[i].sourceEnabled)
                {
                    return false;
                }
            }

            return true;
        }
    }

    public virtual bool receiverEnabled
    {
        get { return _initialized && isActiveAndEnabled; }
    }

    int IDataReceiver.priority
    {
        get { return priority; }
    }
 
    #region Init

    private void Awake()
    {
        _awaked = true;
        _initialized = Init();
        // On failure _dataSources stays null, so allSourcesEnabled and receiverEnabled stay false
        // and OnDestroy has nothing to unregister.
        if (!_initialized)
        {
            Debug.LogError("Cant initialize receiver " + GetType().Name + '\n'
                           + transform.GetPath(), this);
            return;
        }

        // The HashSet stops a source that GetDataSources yields twice from registering this
        // receiver twice.
        var sources = new HashSet<IDataSource>(GetDataSources().SelectOfType<IDataSource>());
        _dataSources = sources.ToArray();

        foreach (var dataSource in _dataSources)
        {
            dataSource.AddRecevier(this);
        }
    }

    private void OnDestroy()
    {
        if (_dataSources != null)
        {
            foreach (var dataSource in _dataSources)
            {
                dataSource.RemoveRecevier(this);
            }
        }
    }

    protected virtual bool Init()
    {
        return true;
    }

    #endregion

    [ContextMenu("Update receiver")]
    public void UpdateReceiver()
    {
        if (!(canUpdateDisabled || allSourcesEnabled))
        {
            return;
        }

        OnUpdateReceiver();
        receiverUpdated.SafeInvoke();
    }

    protected virtual void OnEnable()
    {
        if (receiverEnabled)
        {
            UpdateReceiver();
        }
    }

    protected virtual void OnDisable()
    {
    }

    protected abstract void OnUpdateReceiver();
    protected abstract IEnumerable<object> GetDataSources();
}
}
