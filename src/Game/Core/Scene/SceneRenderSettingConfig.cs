using UnityEngine;

namespace Game.Core.Scene
{
    /// <summary>
    /// Scene render setting config.
    /// </summary>
    public sealed class SceneRenderSettingConfig : MonoBehaviour
    {
        /// <summary>
        /// The mode.
        /// </summary>
        [SerializeField]
        private LightmapsMode _mode;
        /// <summary>
        /// Fog.
        /// </summary>
        [SerializeField]
        private bool _fog;

        /// <summary>
        /// The color of the fog.
        /// </summary>
        [SerializeField]
        private Color _fogColor;
        /// <summary>
        /// The fog mode.
        /// </summary>
        [SerializeField]
        private FogMode _fogMode;
        /// <summary>
        /// The fog density.
        /// </summary>
        [SerializeField]
        private float _fogDensity;
        /// <summary>
        /// The fog start distance.
        /// </summary>
        [SerializeField]
        private float _fogStartDistance;
        /// <summary>
        /// The fog end distance.
        /// </summary>
        [SerializeField]
        private float _fogEndDistance;

        /// <summary>
        /// The textures.
        /// </summary>
        [SerializeField]
        private LightmapTexture[] _textures = new LightmapTexture[0];

        /// <summary>
        /// Gets the mode.
        /// </summary>
        /// <value>The mode.</value>
        public LightmapsMode Mode
        {
            // Applied to LightmapSettings only when Textures has at least one entry.
            get
            {
                return _mode;
            }
        }

        /// <summary>
        /// Gets the textures.
        /// </summary>
        /// <value>The textures.</value>
        public LightmapTexture[] Textures
        {
            // Returns the serialized array itself. It defaults to empty, which makes
            // SetRanderSettingAndLightMap keep the current lightmaps. Each entry becomes the
            // lightmap at the same index.
            get
            {
                return _textures;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="SceneRenderSettingConfig"/> fog.
        /// </summary>
        /// <value><c>true</c> if fog; otherwise, <c>false</c>.</value>
        public bool Fog
        {
            get
            {
                return _fog;
            }

            // Setting this changes only the component. RenderSettings keeps the old value until
            // SetRanderSettingAndLightMap runs again.
            set
            {
                _fog = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the fog.
        /// </summary>
        /// <value>The color of the fog.</value>
        public Color FogColor
        {
            get
            {
                return _fogColor;
            }

            set
            {
                _fogColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the fog mode.
        /// </summary>
        /// <value>The fog mode.</value>
        public FogMode FogMode
        {
            get
            {
                return _fogMode;
            }

            set
            {
                _fogMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the fog density.
        /// </summary>
        /// <value>The fog density.</value>
        public float FogDensity
        {
            get
            {
                // Used by the exponential fog modes. Linear fog uses the start and end distances
                // instead.
                return _fogDensity;
            }

            set
            {
                _fogDensity = value;
            }
        }

        /// <summary>
        /// Gets or sets the fog start distance.
        /// </summary>
        /// <value>The fog start distance.</value>
        public float FogStartDistance
        {
            get
            {
                // Used only with FogMode.Linear, together with FogEndDistance.
                return _fogStartDistance;
            }

            set
            {
                _fogStartDistance = value;
            }
        }

        /// <summary>
        /// Gets or sets the fog end distance.
        /// </summary>
        /// <value>The fog end distance.</value>
        public float FogEndDistance
        {
            get
            {
                return _fogEndDistance;
            }

            set
            {
                _fogEndDistance = value;
            }
        }
    }

    /// <summary>
    /// Lightmap texture.
    /// </summary>
    [System.Serializable]
    public sealed class LightmapTexture
    {
        /// <summary>
        /// The far texture.
        /// </summary>
        [SerializeField]
        private Texture2D _far;

        /// <summary>
        /// The near texture.
        /// </summary>
        [SerializeField]
        private Texture2D _near;

        /// <summary>
        /// Gets the far texture.
        /// </summary>
        /// <value>The far texture.</value>
        public Texture2D Far
        {
            get
            {
                // Becomes lightmapFar of the LightmapData at the same index.
                return _far;
            }
        }

        /// <summary>
        /// Gets the near texture.
        /// </summary>
        /// <value>The near texture.</value>
        public Texture2D Near
        {
            get
            {
                // Becomes lightmapNear of the LightmapData at the same index.
                return _near;
            }
        }
    }
}
