/*
 * Creates one RideCamera per player and splits the screen between them. Awake resolves the scene's
 * camera prefab. SetPlayers must then run to resize the camera pool, bind players to cameras by
 * index and lay out the viewports. After that, respawn and death events retarget a player's camera
 * to the bike or the ragdoll, and ResetCameras moves every camera to the track start's camera
 * point.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace Vellatix.Dirt
{
    public class RideCameraModule : MonoBehaviour
    {
        [SerializeField]
        GameObject _cameraPrefab;
        GameObject _sceneCameraPrefab;

        List<RideCamera> _rideCameras = new List<RideCamera>();

        List<Camera> _cameras = new List<Camera>();
        public List<Camera> cameras { get { return _cameras; } }

        Dictionary<IRidePlayer, RideCamera> _playerCameras = new Dictionary<IRidePlayer, RideCamera>();

        #region MonoBehaviour

        void Awake()
        {
            // Falls back to the RideSceneInfo from the database when no current scene is found.
            var scene = TrackUtils.GetCurrentScene(true);
            if (scene == null)
                scene = DB.GetItem<RideSceneInfo>() as RideSceneInfo;

            var reference = scene.Load<ObjectRefInfo>("Camera");
            if (reference == null)
            {
                Debug.LogError("No scene camera reference");
                return;
            }

            _sceneCameraPrefab = reference.GetTarget<GameObject>();
            if (_sceneCameraPrefab == null)
                Debug.LogError("Scene camera reference empty");
        }
        #endregion

        #region Create
        RideCamera CreateCamera()
        {
            var go = _cameraPrefab.Clone();
            // Places the scene camera under this module and nests the shared _cameraPrefab under
            // its cameraTransform; both clones need Awake to have found the scene prefab.
            var c = _sceneCameraPrefab.Clone().GetComponent<RideCamera>();
            c.transform.ResetPRS(transform);
            go.transform.ResetPRS(c.cameraTransform);
            return c;
        }
        #endregion

        #region Reset
        public void ResetCameras()
        {
            var trackStart = Ride.instance.trackStart;
            foreach (var c in _rideCameras)
            {
                c.transform.position = trackStart.cameraStartPoint.position;
                c.transform.rotation = trackStart.cameraStartPoint.rotation;
            }
        }
        #endregion

        #region Players
        public void SetPlayers(IList<IRidePlayer> players)
        {
            // Mappings are rebuilt from scratch, so a player dropped from the list loses its
            // camera binding.
            _playerCameras.Clear();

            // remove
            while (_rideCameras.Count > players.Count)
            {
                // Surplus cameras are destroyed from the front of the list, and the remaining ones
                // are reused in order.
                var rc = _rideCameras[0];
                rc.DestroyGameObject();
                _rideCameras.RemoveAt(0);
            }

            // add
            while (_rideCameras.Count < players.Count) // total memers need
            {
                _rideCameras.Add(CreateCamera());
            }

            // set players array
            for (int i = 0; i < players.Count; i++)
            {
                var p = players[i];
                var rc = _rideCameras[i];
                _playerCameras.Add(p, rc);
            }

            // rebound cameras
            _cameras.SetItems(_rideCameras.Select(i => i.GetComponentInChildren<Camera>()));

            // resize
            var colsMax = 2;

            // Lays out a grid of at most two columns: 3 players give rows = ceil(3/2) = 2 and cols
            // = 2, so players 0 and 1 fill the top row and player 2 takes the bottom left.
            var rows = Mathf.CeilToInt((float)players.Count / colsMax);

            var cols = Mathf.Min(players.Count, colsMax);

            // With two players, rows and columns are swapped so the screen splits into top and
            // bottom halves instead of left and right: player 0 gets rect (0, 0.5, 1, 0.5) and
            // player 1 gets (0, 0, 1, 0.5).
            var swap = players.Count == 2;

            for (int i = 0; i < players.Count; i++)
            {
                var col = i % colsMax;
                var row = i / colsMax;

                var p = players[i];
                var rc = _playerCameras.GetValue(p);

                if (swap)
                    SetCameraRect(rc, row, col, rows, cols);
                else
                    SetCameraRect(rc, col, row, cols, rows);
            }
        }

        void SetCameraRect(RideCamera rideCamera, int col, int row, int cols, int rows)
        {
            var camera = rideCamera.GetComponentInChildren<Camera>();
            if (camera == null)
            {
                Debug.LogError("No camera in rideCamera");
                return;
            }

            SetCameraRect(camera, col, row, cols, rows);
        }

        void SetCameraRect(Camera camera, int col, int row, int cols, int rows)
        {
            var size = new Vector2(1f / cols, 1f / rows);
            // Row 0 is at the top because viewport y counts from the bottom: with rows = 2, row 0
            // starts at y 0.5 and row 1 at y 0.
            var position = new Vector2((float)col / cols, (float)(rows - row - 1) / rows);

            camera.rect = new Rect(position, size);

            var head = col == 0 && row == 0;
            // The top-left cell's camera is the only one this module tags MainCamera.
            camera.tag = !head ? "Untagged" : "MainCamera";
        }

        #endregion

        #region Rider action listen
        void OnEnable()
        {
            Ride.playerRespawn += OnPlayerRespawn;
            Ride.playerDie += OnPlayerDie;
        }

        void OnDisable()
        {
            Ride.playerRespawn -= OnPlayerRespawn;
            Ride.playerDie -= OnPlayerDie;
        }

        void OnPlayerRespawn(IRidePlayer player)
        {
            // Players without a camera, such as those seen before SetPlayers has run, are ignored.
            var c = _playerCameras.GetValue(player);
            if (c != null)
            {
                var bike = player.unit.bike;
                c.SetTarget(bike.transform);
                // Snaps the camera onto the bike instead of easing it over from the death
                // position.
                c.UpdateImmediate();
            }
        }

        void OnPlayerDie(IRidePlayer player)
        {
            var c = _playerCameras.GetValue(player);
            if (c != null)
            {
                var body = player.unit.riderRagdoll;
                // Follows the ragdoll's first Rigidbody without snapping, so the view eases onto
                // the falling body.
                c.SetTarget(body.GetComponentInChildren<Rigidbody>().transform);
            }
        }
        #endregion
    }
}
