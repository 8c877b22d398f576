/*
 * Background effect that fills an area of screen size with textured cloud sprites and moves them
 * at a steady speed. Start builds _count child objects; each gets a random texture from _textures,
 * a random height in the size range and a width scaled by _aspect. Each is placed at random inside
 * a _screenWidth by _screenHeight box centred on this object. Update moves every cloud by _speed
 * per second and wraps it to the opposite edge when it leaves the box.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class GUIViewCloudsEffect : GUIView
    {
        [SerializeField]
        private Texture2D[] _textures;
        [SerializeField]
        private int _screenHeight;
        [SerializeField]
        private int _screenWidth;
        [SerializeField]
        private int _count;
        [SerializeField]
        private int _minSize;
        [SerializeField]
        private int _maxSize;
        [SerializeField]
        private Vector2 _speed;
        [SerializeField]
        private float _aspect = 2f;

        /// <summary>
        /// These children belong to this view; CreateClouds destroys and clears them before it
        /// builds new ones.
        /// </summary>
        private List<Transform> _clouds = new List<Transform>();

        private void Start()
        {
            CreateClouds();
        }

        private void CreateClouds()
        {
            _clouds.ForEach(c => Destroy(c.gameObject));
            _clouds.Clear();

            for (var i = 0; i < _count; i++)
            {
                var cloud = GameObjectUtils.CreateChild(gameObject, "Cloud_ " + i);
                _clouds.Add(cloud.transform);

                var texture = cloud.AddComponent<UITexture>();
                texture.mainTexture = ArrayUtils.RandomItem(_textures);

                // Random.Range with int arguments leaves out the maximum, so heights run from
                // _minSize to _maxSize - 1.
                var size = Random.Range(_minSize, _maxSize);
                texture.height = size;
                // Width follows height; for example, size 100 with the default aspect of 2 gives
                // width 200.
                texture.width = Mathf.RoundToInt(size * _aspect);

                // The float overload gives a centred range; for example, width 1000 gives x
                // between -500 and 500.
                var x = Random.Range(_screenWidth * -0.5f, _screenWidth * 0.5f);
                var y = Random.Range(_screenHeight * -0.5f, _screenHeight * 0.5f);
                cloud.transform.localPosition = new Vector3(x, y, 0);
            }
        }

        private void Update()
        {
            foreach (var cloud in _clouds)
            {
                // The speed is in local units per second and is scaled by the frame time.
                var position = (Vector2)cloud.localPosition + _speed * Time.deltaTime;
                var halfWidth = _screenWidth * 0.5f;
                var halfHeight = _screenHeight * 0.5f;

                // The wrap tests only the cloud's centre; for example, with width 1000, x = 501
                // becomes -500, and y wraps in the same way.
                if (position.x > halfWidth)
                    position.x = -halfWidth;
                else if (position.x < -halfWidth)
                    position.x = halfWidth;
                if (position.y > halfHeight)
                    position.y = -halfHeight;
                else if (position.y < -halfHeight)
                    position.y = halfHeight;

                cloud.localPosition = position;
            }
        }
    }
}
