/*
 * Shows a level badge picked from a shared sprite atlas. The first instance to wake loads every
 * sprite under Atlases/BuildingLabel into static arrays. Init, SetLevel and SetCanUpgrade each
 * rebuild a sprite name from the level, direction and upgrade flag, then swap in the matching
 * sprite. Update rescales the badge to the city camera's zoom. Init has to run before SetLevel or
 * SetCanUpgrade, because Init fetches the renderer.
 */
using System;
using UnityEngine;

    class ViewLabel_v2 : MonoBehaviour
    {
        /// <summary>
        /// Shared by every label, and _names[i] is the name of _sprites[i], so a name lookup gives
        /// the sprite index.
        /// </summary>
        private static Sprite[] _sprites;
        private static string[] _names;
        private SpriteRenderer _renderer;
        private bool _canUpgrade;
        private float _lastZoom;
        private LevelDirection _direction = LevelDirection.left;
        private int _level = 1;

        private void Awake()
        {
            if (_sprites == null)
            {
                _sprites = Resources.LoadAll<Sprite>("Atlases/BuildingLabel");
                _names = new string[_sprites.Length];
                for (int i = 0; i < _names.Length; i++)
                {
                    _names[i] = _sprites[i].name;
                }
            }
        }

        public void Init(int level, LevelDirection direction = LevelDirection.left)
        {
            _level = level;
            _direction = direction;
            _renderer = GetComponent<SpriteRenderer>();
            _renderer.sortingLayerName = "lvl";
            _renderer.sortingOrder = 9001;
            // This changes the shared material, so every renderer that uses it gets queue 4000.
            _renderer.sharedMaterial.renderQueue = 4000;
            UpdateSprite();
        }

        public void SetLevel(int i)
        {
            _level = i;
            UpdateSprite();
        }


        private void Update()
        {
            // Rescales only when the zoom has changed since the last frame. Scale is zoom ×
            // 0.0013, so zoom 500 gives 0.65.
            if (_lastZoom == CityView_v2.Instance.currentCameraZoom)
            {
                return;
            }
            _lastZoom = CityView_v2.Instance.currentCameraZoom;
            transform.localScale = new Vector3(_lastZoom * 0.0013f, _lastZoom * 0.0013f, 1);
        }

        public void SetCanUpgrade(bool canUpgrade)
        {
            _canUpgrade = canUpgrade;
            UpdateSprite();
        }


        private void UpdateSprite()
        {
            int index = Array.IndexOf(_names, GetSpriteName());
            // If no sprite has the built name, the previous sprite stays.
            if (index != -1)
            {
                _renderer.sprite = _sprites[index];
            }
        }

        private string GetSpriteName()
        {
            string up = string.Empty;
            if (_canUpgrade)
            {
                up = "up_";
            }
            // For example, level 3, left, upgradable gives "level_up_left_3", because the enum
            // prints its member name.
            return "level_" + up + _direction + "_" + _level;
        }
    }
