/*
 * Sets up a baked track model at runtime. Start hides every child root except the optimized one
 * and shows that one. It then applies lightmaps from Resources to the main renderer and to each
 * optimized mesh, matched by shared mesh and material, and finally marks collider-only objects
 * static. The nested serializable classes hold the stored mesh, renderer, lightmap and collider
 * data that these steps read.
 */
namespace Vellatix.Dirt
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class TrackModelData : MonoBehaviour
    {
        [Serializable]
        public class ModelLightmapData
        {
            /// <summary>
            /// The index is passed to LoadLightmap to build the resource key, and the vector is
            /// handed to AddLightmap together with the texture.
            /// </summary>
            public int lightmapIndex;
            public Vector4 lightmapOffsetScale;
        }

        [Serializable]
        public class OptimizedModelLightmapData : ModelLightmapData
        {
            /// <summary>
            /// Links this lightmap entry to the OptimizedModelData entry that has the same
            /// material.
            /// </summary>
            public Material material;
        }

        [Serializable]
        public class ModelData
        {
            public Renderer renderer;
            public Mesh mesh;
            public float scaleInLightmap;
        }
        
        [Serializable]
        public class OptimizedModelData
        {
            public Mesh mesh;
            public Material material;
            public float scaleInLightmap;
        }

        [Serializable]
        public class ComlicatedModelData
        {
            public GameObject gameObject;
        }

        [Serializable]
        public class ColliderData
        {
            public Collider collider;
        }
        
        public RideSceneInfo sceneInfo;

        public ModelData model;
        public ModelLightmapData modelLightmap;
        public OptimizedModelData[] optimizedModels;
        public OptimizedModelLightmapData[] optimizedModelsLightmaps;
        public ComlicatedModelData[] complicatedModels;
        public ColliderData[] colliders;
        
        private void Start()
        {
            GetNotOptimizedRoots().ForEach( t => GameObjectUtils.ChangeActive( t.gameObject, false ) );

            var optimized = GetOptimizedRoot();
            if ( optimized != null )
            {
                GameObjectUtils.ChangeActive( optimized.gameObject, true );
            }

            InitizlieLightmaps( false );
            UpdateStatic();
        }

        /// <summary>
        /// Children are checked as the sequence is enumerated, and the optimized root is looked up
        /// once for each enumeration.
        /// </summary>
        public IEnumerable<Transform> GetNotOptimizedRoots()
        {
            var optimized = GetOptimizedRoot();
            foreach ( Transform root in transform.GetChildren() )
            {
                if ( root != optimized && root != null )
                {
                    yield return root;
                }
            }
        }

        public Texture2D LoadLightmap(int index)
        {
            return Resources.Load<Texture2D>( GetLightmapKey( index ) );
        }

        /// <summary>
        /// With sceneInfo set, the key uses only this object's name: object Track1 and index 2 give
        /// Lightmaps/Track1@Lightmap_2. Without it the active scene name is added, giving
        /// Lightmaps/Desert@Track1@Lightmap_2.
        /// </summary>
        public string GetLightmapKey(int index)
        {
            if ( sceneInfo != null )
            {
                return "Lightmaps/" + name + "@Lightmap_" + index;
            }
            else
            {
                var sceneName = SceneManager.GetActiveScene().name;
                return "Lightmaps/" + sceneName + "@" + name + "@Lightmap_" + index;
            }
        }

        public Transform GetOptimizedRoot()
        {
            // "OptimizedModelRoot" is preferred, and "OptimizedModel" is used only when it is
            // missing.
            return transform.Find( "OptimizedModelRoot" ) ?? transform.Find( "OptimizedModel" );
        }

        public void UpdateStatic()
        {
            var optimizedModel = GetOptimizedRoot();
            if ( optimizedModel == null )
            {
                return;
            }

            foreach ( Transform root in optimizedModel.GetChildren() )
            {
                var components = root.GetComponents<Component>();
                // Exactly two components, the Transform plus one collider, mark a collider-only
                // object as static. Objects with more components are left unchanged.
                if ( components.Length == 2 )
                {
                    if ( components.Any( c => c is Collider ) )
                    {
                        root.gameObject.isStatic = true;
                    }
                }
            }
        }

        public void InitizlieLightmaps(bool log)
        {
            if ( log )
            {
                Debug.Log( "Initilize litghmap for " + name, this );
            }

            // The main model is lit without checks, so model and its renderer must be set.
            InitializeLightmap( model.renderer, modelLightmap );

            // Runs after Start has activated the optimized root, which matters because
            // GetComponentsInChildren without arguments skips inactive objects.
            var filters = GetComponentsInChildren<MeshFilter>();
            foreach ( var optimizedModel in optimizedModels.OrEmpty() )
            {
                var mesh = optimizedModel.mesh;
                // Optimized meshes are matched to filters by shared mesh reference, and the first
                // match wins.
                var filter = filters.FirstOrDefault( m => m.sharedMesh == mesh );
                if ( filter == null )
                {
                    if ( log )
                    {
                        Debug.LogWarning( "No mesh filter for material: " + optimizedModel.material, this );
                    }
                    // A missing filter, renderer or lightmap entry skips only this entry, and the
                    // warning appears only when log is true.
                    continue;
                }

                var renderer = filter.GetComponent<MeshRenderer>();
                if ( renderer == null )
                {
                    if ( log )
                    {
                        Debug.LogWarning( "No renderer for material: " + optimizedModel.material, this );
                    }
                    continue;
                }

                // The lightmap entry is found by the same material reference, and the first match
                // wins.
                var data = optimizedModelsLightmaps.OrEmpty().FirstOrDefault( l => l.material == optimizedModel.material );
                if ( data == null )
                {
                    if ( log )
                    {
                        Debug.LogWarning( "No lightmap data for material: " + optimizedModel.material, this );
                    }
                    continue;
                }

                InitializeLightmap( renderer, data );
            }
        }

        public void InitializeLightmap( Renderer target, ModelLightmapData data )
        {
            target.AddLightmap( LoadLightmap( data.lightmapIndex ), data.lightmapOffsetScale );
        }
    }
}
