/*
 * Instantiates the GameServer prefab for the chosen server entry, starting with the default on
 * Awake. SetServer restarts the init coroutine, which destroys any current server immediately
 * before cloning the new one against this object's transform.
 */
using UnityEngine;
using System.Collections;

namespace Vellatix.Dirt {

public class GameServerInitializer : MonoBehaviour
{
    public GameServerInfo defaultServer;

    private GameServerInfo _currentServerInfo;

    private GameServer _currentServer;

    private void Awake()
    {
        SetServer(defaultServer);
    }

    public void SetServer(GameServerInfo info)
    {
        Debug.Log("Set server: " + info);
        _currentServerInfo = info;
        this.RestartCoroutine(C_InitServer);
    }

    private IEnumerator C_InitServer()
    {
        if (_currentServer != null)
        {
            DestroyImmediate(_currentServer.gameObject);
        }
        _currentServer = DBUtils.LoadPrefab<GameServer>(_currentServerInfo).Clone();
        _currentServer.transform.ResetPRS(transform);
        yield break;
    }
}

}
