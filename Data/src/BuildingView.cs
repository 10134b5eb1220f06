/*
 * Shows one city building on the map. Init picks the skin for the building's level, asks the
 * bundles to load that prefab and subscribes to the building manager's queue and destroy events.
 * BuildingLoadedCallback then instantiates the prefab under this view and sets up sorting, the
 * level label, shadows, animations, the collider and effects. The sorting layer name read from the
 * instance name in PrepareSprite is reused for the pinn, waterfall, particle, hammer and finish
 * effects. Queue and destroy events pass through UpdateFog to show or remove a hammer effect,
 * which hides animations and effects while it is shown. Upgrade swaps the data, plays a finish
 * effect and reloads the prefab only when the skin changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DictionaryInfo;
using UnityEngine;
using Material = UnityEngine.Material;

public class BuildingView : InteractiveMapObject
{
    private ViewLabel_v2 _label;
    private GameObject _buildingObj;
    private GameObject _buildingHammer;
    private GameObject _updateEndEffect;
    private Transform _animations;
    private Transform _effects;
    private Transform _pinnEffect;
    private bool _canUpgrade;
    private string _skinUrl;
    private string _sortingLayerName;
    /// <summary>
    /// Enumerator of the running glow coroutine, kept so StopClickAnimation can stop that exact
    /// run.
    /// </summary>
    private IEnumerator _clickAnimation;
    /// <summary>
    /// Sprite material loaded on the first prefab callback. It is static, so all building views
    /// share it, and StopClickAnimation puts it back after the glow.
    /// </summary>
    private static Material _buidingMtrl;
    /// <summary>
    /// Finish-effect prefab, loaded asynchronously by UpdateEndEffect on first use and shared by
    /// all views.
    /// </summary>
    private static GameObject _updateEndPrefab;

    public int BuildingKey;
    public int BuildingId;
    public int CityId;
    /// <summary>
    /// Copied from Layer in PrepareSprite. Its negative becomes the prefab's local z, so a higher
    /// order places the building at a lower z.
    /// </summary>
    public int LayerOrder;
    public Data.BuildingData Building;
    public BuildingType Type;
    public SpriteRenderer SpriteRndr;
    public float clickAnimationTime;

    /// <summary>
    /// Set in OnDestroy so a prefab-load callback that arrives after this object is gone returns at
    /// once.
    /// </summary>
    private bool _isDestroyed = false;

    #region Utils structs
    /// <summary>
    /// Key for materialsCache: two models with the same texture name and shader tag get the same
    /// material.
    /// </summary>
    private struct MaterialData
    {
        public string texture;
        public string shader;
    }
    #endregion

    #region Caches

    /// <summary>
    /// Local visibility flags, cleared while a hammer or finish effect is shown. ToggleEffects and
    /// ToggleAnimations AND them with the city view's global settings.
    /// </summary>
    private bool _effectsVisible = true;
    private bool _animationsVisible = true;

    /// <summary>
    /// Static cache, so non-dynamic shadow materials are shared by every building view and kept for
    /// the life of the program.
    /// </summary>
    private static readonly Dictionary<MaterialData, Material> materialsCache = new Dictionary<MaterialData, Material>();
    #endregion

    #region Events

    /// <summary>
    /// Событие загрузки здания
    /// </summary>
    public event ParameterHandler<BuildingView> BuildingLoaded;

    #endregion

    #region Properties

    /// <summary>
    /// Получить/Установить слой для отображения
    /// </summary>
    public int Layer
    {
        get;
        set;
    }

    /// <summary>
    /// Признак того что здание загружено
    /// </summary>
    public bool IsLoaded
    {
        // Becomes true only after a prefab with a SpriteRenderer has gone through the whole setup
        // in BuildingLoadedCallback.
        get;
        private set;
    }
    #endregion

    #region Methods

    private void OnDestroy()
    {
        _isDestroyed = true;
    }

    /// <summary>
    /// Обработчик загрузки префаба здания
    /// </summary>
    /// <param name="go">Префаб</param>
    private void BuildingLoadedCallback(GameObject go)
    {
        if (_isDestroyed)
        {
            return;
        }
        
        // A failed load still raises BuildingLoaded so listeners hear of it, but IsLoaded stays
        // false.
        if (go == null)
        {
            if (BuildingLoaded != null)
                BuildingLoaded(this);
            
            return;
        }


        if (_buidingMtrl == null)
            _buidingMtrl = Resources.Load<Material>("BuildingMaterials/building_mtrl");
        
        // After an upgrade to a new skin, the previous instance is destroyed here before the new
        // one takes its place.
        if (_buildingObj != null)
            Destroy(_buildingObj);
        
        _buildingObj = Instantiate(go, Vector3.zero, Quaternion.identity) as GameObject;

        if (!_buildingObj.activeSelf)
            _buildingObj.SetActive(true);

        // PrepareSprite must run first: it sets SpriteRndr and the sorting layer name that the
        // steps below use. Without a SpriteRenderer, the rest of the setup and the BuildingLoaded
        // event are skipped.
        if (!PrepareSprite())
            return;

        _buildingObj.transform.parent = transform;
        _buildingObj.transform.localPosition = new Vector3(0, 0, -LayerOrder);

        _pinnEffect = _buildingObj.transform.FindChild("pinn");
        if (_pinnEffect != null)
        {
            foreach (Renderer renderer in _pinnEffect.GetComponentsInChildren<Renderer>())
            {
                renderer.sortingLayerName = _sortingLayerName;
                renderer.sortingOrder = 1;
            }
        }
        
        // The pinn child starts hidden; EnablePinnEffect shows it on request.
        EnablePinnEffect(false);
        
        PrepareWaterfalls();
        PrepareParticleEffects();
        PrepareLabel();
        // CreateShadows also assigns _animations, which PrepareAnimations and ToggleAnimations
        // read, so it has to run before them.
        CreateShadows();
        PrepareAnimations();
        PrepareCollider();
        // Applies a can-upgrade flag that may have been set before any label existed.
        SetCanUpgrade(_canUpgrade);

        _buildingObj.AddComponent<ParticleSystemHelper>().Init(true);
        // BuildingProcessEffect assigns _effects and may clear the visibility flags. The two
        // toggles then apply the current flags to the new instance.
        BuildingProcessEffect();
        ToggleAnimations();
        ToggleEffects();
        
        IsLoaded = true;
        if (BuildingLoaded != null)
            BuildingLoaded(this);
    }

    private void PrepareWaterfalls()
    {
        // Includes inactive children. Mesh renderers get order 1 in the building's layer, above
        // the sprite at 0 and below the particles at 2.
        MeshRenderer[] waterfalls = _buildingObj.GetComponentsInChildren<MeshRenderer>(true);
        foreach (MeshRenderer waterfall in waterfalls)
        {
            waterfall.sortingLayerName = _sortingLayerName;
            waterfall.sortingOrder = 1;
        }
    }

    private void PrepareParticleEffects()
    {
        // Particles use order 2 so they draw above the sprite and meshes; the hammer and finish
        // effects use 3.
        ParticleSystem[] particles = _buildingObj.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem particle in particles)
        {
            particle.renderer.sortingLayerName = _sortingLayerName;
            particle.renderer.sortingOrder = 2;
        }
    }

    private bool PrepareSprite()
    {
        SpriteRndr = _buildingObj.GetComponentInChildren<SpriteRenderer>();
        if (!SpriteRndr)
        {
            return false;
        }
        
        SpriteRndr.sharedMaterial = _buidingMtrl;
        LayerOrder = Layer;

        // The layer is the text between the first and last underscore of the instance name. For
        // example, "bld_Front_3(Clone)" has its first underscore at 3 and its last at 9; Remove(9)
        // gives "bld_Front" and Substring(4) gives "Front". The name must hold at least two
        // underscores.
        int uiIndexBracket = _buildingObj.name.IndexOf('_');
        int uiIndexBracket2 = _buildingObj.name.LastIndexOf('_');

        _sortingLayerName = _buildingObj.name.Remove(uiIndexBracket2);
        _sortingLayerName = _sortingLayerName.Substring(uiIndexBracket + 1);

        if (_sortingLayerName.StartsWith("0"))
        {
            _sortingLayerName.Remove(0);
        }

        SpriteRndr.sortingLayerName = _sortingLayerName;
        SpriteRndr.sortingOrder = 0;

        // A label kept from an earlier prefab is moved 0.1 in z in front of the new sprite.
        if (_label)
        {
            _label.gameObject.transform.localPosition = new Vector3(0, 0, SpriteRndr.gameObject.transform.localPosition.z - 0.1f);
        }

        return true;
    }

    private void PrepareLabel()
    {
        if (_buildingObj == null) return;

        // An existing label is moved under the new prefab's "lvl" child, or under this view when
        // that child is missing.
        if (_label != null)
        {
            var lvl = _buildingObj.transform.FindChild("lvl");
            _label.gameObject.transform.parent = lvl == null? transform : lvl;

            if (!SpriteRndr)
            {
                _label.gameObject.transform.localPosition = new Vector3(0, 0, -0.1f);
            }
            else
            {
                _label.gameObject.transform.localPosition = new Vector3(0, 0, SpriteRndr.gameObject.transform.localPosition.z - 0.1f);
            }
        }

        // Labels exist only for built buildings, meaning Level above 0. Buildings with a single
        // level are given -1 instead of their level.
        if (Building.Level > 0)
        {
            if (_label == null)
                CreateLabel(Building.Level);

            _label.SetLevel(Building.Building.MaxLevel > 1 ? Building.Level : -1);
        }
    }

    public void CreateShadows()
    {
        if(_buildingObj == null)
            return;

        // Global setting that chooses between a new shadowed material per model and cached plain
        // diffuse materials.
        bool isDynamic = CityView_v2.Instance.DynamicShadows;

        _animations = _buildingObj.transform.FindChild("animations");

        Vector4 estimatedShadowColor = Vector4.zero;

        if (_animations != null)
        {
            // The shared shadow is a child of "animations" named "Shadow", or else "Shadow 1".
            Transform shadow = _animations.transform.FindChild("Shadow");
            if (shadow == null)
            {
                shadow = _animations.FindChild("Shadow 1");
            }
            if (shadow != null && shadow.gameObject.name.ToLower().Contains("shadow") && shadow.GetComponent<Renderer>() != null)
            {

                Material shadowMaterial = shadow.GetComponent<Renderer>().sharedMaterial != null ? shadow.GetComponent<Renderer>().sharedMaterial : shadow.GetComponent<Renderer>().material;

                if (shadowMaterial != null)
                {
                    estimatedShadowColor = shadowMaterial.GetVector("_DiffuseTint");
                }
                // Only the tint's RGB is kept and alpha is forced to 0.8; a tint of (0.2, 0.2,
                // 0.3, 1) gives a shadow color of (0.2, 0.2, 0.3, 0.8).
                estimatedShadowColor = new Vector4(estimatedShadowColor.x, estimatedShadowColor.y, estimatedShadowColor.z, 0.8f);
                // The shadow object's own renderer is hidden; the shadow is applied through the
                // models' materials instead.
                shadow.GetComponent<Renderer>().enabled = false;
            }

            if (shadow != null && shadow.GetComponent<Renderer>() != null)
            {
                SkinnedMeshRenderer[] skinnedModels = _animations.GetComponentsInChildren<SkinnedMeshRenderer>(true);

                foreach (SkinnedMeshRenderer model in skinnedModels)
                {
                    AttachShadow(model, shadow, estimatedShadowColor, isDynamic);
                }
            }

            // Second pass: each Animation object that has its own "Shadow" child reapplies shadows
            // from that child to its skinned meshes, replacing the materials set by the shared
            // pass.
            Animation[] animationesODemonios = _animations.transform.GetComponentsInChildren<Animation>(true);
            foreach (Animation animatedObject in animationesODemonios)
            {
                Transform shadow2 = animatedObject.transform.FindChild("Shadow");
                if (shadow2 == null || shadow2.GetComponent<Renderer>() == null)
                {
                    continue;
                }

                shadow2.GetComponent<Renderer>().enabled = false;
                estimatedShadowColor = shadow2.GetComponent<Renderer>().sharedMaterial.GetVector("_DiffuseTint");
                estimatedShadowColor = new Vector4(estimatedShadowColor.x, estimatedShadowColor.y, estimatedShadowColor.z, 0.8f);
                SkinnedMeshRenderer[] skinnedMeshRenderers = animatedObject.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);

                foreach (SkinnedMeshRenderer skinned in skinnedMeshRenderers)
                {
                    AttachShadow(skinned, shadow2, estimatedShadowColor, isDynamic);
                }
            }
        }
    }

    /// <summary>
    /// Static mode swaps in a cached diffuse material keyed by texture name, so models without a
    /// main texture share one key. Dynamic mode gives each model its own shadowed material bound to
    /// the shadow object.
    /// </summary>
    private void AttachShadow(SkinnedMeshRenderer model, Transform shadow, Color shadowColor, bool isDynamic)
    {
        if (!isDynamic)
        {
            MaterialData data = new MaterialData();
            data.texture = model.sharedMaterial.mainTexture == null ? string.Empty : model.sharedMaterial.mainTexture.name;
            data.shader = "Diffuse";

            Material material = null;
            // A cache miss builds the material once and stores it; later models with the same
            // texture name reuse it.
            if (!materialsCache.TryGetValue(data, out material))
            {
                Shader shader = Shader.Find("Custom/Diffuse");
                material = new Material(shader);
                material.mainTexture = model.GetComponent<Renderer>().sharedMaterial.mainTexture;

                materialsCache.Add(data, material);
            }


            model.sharedMaterial = material;
        }
        else
        {
            // The material is created before the null check, so a model with no material only logs
            // a warning and keeps what it has.
            Material shadowedMaterial = new Material(Shader.Find("Custom/Diffuse Shadowed"));
            shadowedMaterial.name = "Diffuse Shadowed";

            if (model.sharedMaterial == null)
            {
                Core.LogWarning("No material on model: " + _buildingObj.name);
                return;
            }

            shadowedMaterial.mainTexture = model.sharedMaterial.mainTexture;
            model.sharedMaterial = shadowedMaterial;
            // The shadow renderer's world-to-local matrix is sampled now, so it reflects where the
            // shadow object is at load time.
            model.sharedMaterial.SetMatrix("_World2Receiver", shadow.GetComponent<Renderer>().worldToLocalMatrix);
            model.sharedMaterial.SetVector("_ShadowColor", shadowColor);
        }
    }

    private void PrepareAnimations()
    {
        if (_animations != null)
        {
            // hiding tech objects with the shadow shader.
            for (int i = 0; i < _animations.childCount; i++)
            {
                Transform model = _animations.GetChild(i);
                if (model.GetComponent<Renderer>() == null || !string.Equals(model.GetComponent<Renderer>().sharedMaterial.shader.name, "Custom/Shadow Shader"))
                    continue;

                model.GetComponent<Renderer>().enabled = false;
            }

            // Without the includeInactive flag, only active Animation components get an
            // AnimationHelper. Each helper receives every skinned renderer under its object,
            // inactive ones included.
            Animation[] animations = _animations.GetComponentsInChildren<Animation>();

            foreach (Animation animation in animations)
            {
                if (animation == null) continue;

                AnimationHelper helper = animation.gameObject.AddComponent<AnimationHelper>();
                helper.Init(animation, animation.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true), 30, true);
            }
        }
    }

    private void PrepareCollider()
    {
        // Enables the polygon collider on the sprite's object if the prefab ships it disabled;
        // nothing is added when there is no collider.
        PolygonCollider2D collider2 = SpriteRndr.transform.GetComponent<PolygonCollider2D>();

        if (collider2 != null)
        {
            if (!collider2.enabled)
            {
                collider2.enabled = true;
            }
        }
    }

    private void BuildingProcessEffect()
    {
        // Returns when there is no instance or no data, or when a hammer is already shown, so
        // repeated queue events do not stack hammers.
        if (!_buildingObj || Building == null || _buildingHammer != null)
            return;

        // _effects is looked up before the queue check, so ToggleEffects can act on it even when
        // no hammer is needed.
        _effects = _buildingObj.transform.FindChild("effects");

        Data.BuildingData qb = DataHelper.GetQueueBuilding(Building.Key, CityId);
        Data.BuildingData db = DataHelper.GetDestroyBuilding(Building.Key, CityId);

        // A construction-queue entry takes precedence over a destroy entry; with neither there is
        // no hammer.
        Data.BuildingData actionBuilding = qb != null ? qb : db;
        if (actionBuilding == null)
            return;
        
        GameObject newTask = Resources.Load<GameObject>("Build_places/Update_building");

        // The "bs" marker supplies x and y. In both branches z is 20 less than the sprite's z.
        Transform marker = _buildingObj.transform.FindChild("bs");

        _buildingHammer = Instantiate(newTask, Vector3.zero, Quaternion.identity) as GameObject;
        _buildingHammer.transform.parent = transform;
        
        if (SpriteRndr != null)
        {
            if (marker != null)
            {
                _buildingHammer.transform.position = new Vector3(marker.transform.position.x, marker.transform.position.y,
                                                                          SpriteRndr.transform.position.z - 20);
            }
            else
            {
                _buildingHammer.transform.position = SpriteRndr.transform.position - new Vector3(0, 0, 20);
            }
            foreach (ParticleSystem ps in _buildingHammer.GetComponentsInChildren<ParticleSystem>(true))
            {
                ps.renderer.sortingLayerName = _sortingLayerName;
                ps.renderer.sortingOrder = 3;
            }
        }

        // Animations and effects stay hidden until UpdateFog removes the hammer and restores the
        // flags.
        _animationsVisible = false;
        _effectsVisible = false;
        ToggleAnimations();
        ToggleEffects();
    }

    private IEnumerator UpdateEndEffect()
    {
        // Waits half a second, then waits until a prefab instance exists, as it may not yet after
        // Upgrade starts loading a new skin.
        yield return new WaitForSeconds(0.5f);

        while (!_buildingObj)
        {
            yield return null; // wait until building is ready
        }

        // Only one finish effect plays at a time; an upgrade that arrives during one adds no
        // second effect.
        if (_updateEndEffect != null)
        {
            yield break; // already done
        }

        if (!_updateEndPrefab)
        {
            // load prefab on demand
            var coroutine = Resources.LoadAsync<GameObject>("Build_places/Update_end");
            // Suspends the coroutine until the asynchronous load completes; a missing prefab ends
            // the effect quietly.
            yield return coroutine;

            _updateEndPrefab = coroutine.asset as GameObject;
            if (!_updateEndPrefab) yield break;
        }

   
        _updateEndEffect = Instantiate(_updateEndPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        _updateEndEffect.transform.parent = transform;

        // Positioned like the hammer, but by the "be" marker.
        Transform marker = _buildingObj.transform.FindChild("be");

        if (SpriteRndr != null)
        {
            if (marker != null)
            {
                _updateEndEffect.transform.position = new Vector3(marker.transform.position.x, marker.transform.position.y,
                                                                          SpriteRndr.transform.position.z - 20);
            }
            else
            {
                _updateEndEffect.transform.position = SpriteRndr.transform.position - new Vector3(0, 0, 20);
            }
            foreach (ParticleSystem ps in _updateEndEffect.GetComponentsInChildren<ParticleSystem>(true))
            {
                ps.renderer.sortingLayerName = _sortingLayerName;
                ps.renderer.sortingOrder = 3;
            }
        }

        _animationsVisible = false;
        _effectsVisible = false;
        ToggleAnimations();
        ToggleEffects();

        // After 1.8 seconds the effect is removed and the local visibility flags are set back to
        // true.
        Helper.Wait(1.8f, delegate()
            {
                Destroy(_updateEndEffect);
                _updateEndEffect = null;
                _animationsVisible = true;
                _effectsVisible = true;
                ToggleAnimations();
                ToggleEffects();
            });
    }

    /// <summary>
    /// Инициализация
    /// </summary>
    /// <param name="city">Данные города</param>
    /// <param name="building">Данные здания</param>
    public void Init(CityData city, Data.BuildingData building)
    {
        CityId = city.Id;
        BuildingKey = building.Key;
        BuildingId = (int)building.Building.Type;
        // The level is clamped to 1..21 before indexing Levels: level 0 uses the level-1 skin, and
        // level 25 would use the level-21 skin.
        _skinUrl = building.Building.Levels[Mathf.Clamp(building.Level, 1, 21)].Skin;
        Building = building;
        // The load is asynchronous; BuildingLoadedCallback finishes the setup when the prefab
        // arrives.
        Bundles.Prefabs.Load(new LoadWaiter<GameObject> { sender = this, Callback = BuildingLoadedCallback }, _skinUrl, false, 1);

        // These handlers are removed only in Destroy(), so views should be removed through it.
        Core.Game.BuildingManager.QueueChanged += BuildingQueueChangedHandler;
        Core.Game.BuildingManager.DestroyChanged += BuildingDestroyChangedHandler;
    }

    /// <summary>
    /// Обработчик наведения курсора мыши
    /// </summary>
    /// <param name="hover">Истина если курсор мыши над зданием</param>
    public override void OnHover(bool hover)
    {
    }

    /// <summary>
    /// Обработчик нажатие левой кнопки мыши
    /// </summary>
    public override void OnClick()
    {
        Core.Log("Building clicked: cityId={0}, key={1}, id={2}", CityId, BuildingKey, BuildingId);        
        Core.Game.CityManager.BuildingClicked(this);
    }

    /// <summary>
    /// Апгрейд здания
    /// </summary>
    /// <param name="newData">Новые данные</param>
    public virtual void Upgrade(Data.BuildingData newData)
    {
        // The data is replaced first so that UpdateEndEffect and the label use the new level.
        Building = newData;

        StartCoroutine(UpdateEndEffect());

        string newUrl = Building.Building.Levels[Mathf.Clamp(Building.Level, 1, 21)].Skin;
        // With the same skin, only the label is refreshed. Otherwise the old bundle asset is
        // unloaded and the new prefab loaded, and its callback rebuilds the instance.
        if (newUrl == _skinUrl)
        {
            PrepareLabel();
            return;
        }

        Bundles.Prefabs.UnloadAsset(_skinUrl);
        _skinUrl = newUrl;
        Bundles.Prefabs.Load(new LoadWaiter<GameObject> { sender = this, Callback = BuildingLoadedCallback }, _skinUrl, false, 1);
    }

    /// <summary>
    /// Удаление
    /// </summary>
    public virtual void Destroy()
    {
        Core.Game.BuildingManager.QueueChanged -= BuildingQueueChangedHandler;
        Core.Game.BuildingManager.DestroyChanged -= BuildingDestroyChangedHandler;
        
        // GameObject.Destroy reaches Unity's static Destroy, because this class declares its own
        // parameterless Destroy.
        GameObject.Destroy(gameObject);
    }

    public void SetCanUpgrade(bool canUpgrade)
    {
        // The flag is stored even without a label, so BuildingLoadedCallback can apply it once the
        // label exists.
        _canUpgrade = canUpgrade;
        if (_label == null)
            return;
        _label.SetCanUpgrade(canUpgrade);
    }

    /// <summary>
    /// Запуск анимации свечения в моргании
    /// </summary>
    /// <param name="time">Время анимации</param>
    public void StartClickAnimation(float time)
    {
        clickAnimationTime = time;
        _clickAnimation = ClickAnimationCoroutine();
        StartCoroutine(_clickAnimation);
    }

    private IEnumerator ClickAnimationCoroutine()
    {
        // The glow rises during the first half of the time and falls during the second. With time
        // 1, the first 0.5 s add 2 * 0.5 / 1 = 1.0 to shininess, and the last 0.5 s take it off
        // again, clamped to 0..1.
        float time = clickAnimationTime;
        float Shininess = SpriteRndr.material.GetFloat("_Shininess");
        float Speed = 1f;

        while (time > 0f)
        {
            time -= Time.deltaTime;

            Shininess = SpriteRndr.material.GetFloat("_Shininess");
            if (time < clickAnimationTime / 2)
                if (Speed > 0)
                    Speed *= -1;
            Shininess += 2 * Speed * Time.deltaTime / clickAnimationTime;
            Shininess = Mathf.Clamp01(Shininess);
            SpriteRndr.material.SetFloat("_Shininess", Shininess);

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Остановка анимации свечения в моргании
    /// </summary>
    public void StopClickAnimation()
    {
        // Reading SpriteRndr.material in the coroutine gives the sprite its own material copy;
        // restoring the shared material here drops the glow even when no coroutine is running.
        SpriteRndr.sharedMaterial = _buidingMtrl;
        if (_clickAnimation != null)
        {
            StopCoroutine(_clickAnimation);
            _clickAnimation = null;
        }
    }

    /// <summary>
    /// Включение взрыва / свечения
    /// </summary>
    /// <param name="enabled">состояние</param>
    public void EnablePinnEffect(bool enabled)
    {
        if (_pinnEffect == null)
            return;

        _pinnEffect.gameObject.SetActive(enabled);
    }

    /// <summary>
    /// Создать подпись уровня здания
    /// </summary>
    /// <param name="level">Уровень</param>
    private void CreateLabel(int level)
    {
        // The label is parented to the prefab's "lvl" child and placed 0.1 in z in front of the
        // sprite, or at -0.1 with no sprite.
        GameObject label = Instantiate(Resources.Load<GameObject>("ViewPrefabs/ViewLabel/ViewLabel_v2"));

        if (label == null)
            return;

        label.transform.parent = _buildingObj.transform.FindChild("lvl");

        if (!SpriteRndr)
        {
            label.transform.localPosition = new Vector3(0, 0, -0.1f);
        }
        else
        {
            label.transform.localPosition = new Vector3(0, 0, SpriteRndr.gameObject.transform.localPosition.z - 0.1f);
        }

        _label = label.GetComponent<ViewLabel_v2>();

        LevelDirection dir;

        // Walls get a middle label. Other buildings that are neither in the resource category nor
        // storage get a right label, and the rest get a left one.
        if (Building.Building.Type == BuildingType.Wall)
        {
            dir = LevelDirection.middle;
        }
        else if (Building.Building.Category != BuildingCategory.Resource && Building.Building.Type != BuildingType.Storage)
        {
            dir = LevelDirection.right;
        }
        else
        {
            dir = LevelDirection.left;
        }

        if (Building.Building.MaxLevel > 1)
        {
            _label.Init(level, dir);
        }
        else
        {
            _label.Init(-1, dir);
        }
    }

    protected void Start()
    {
        // The placement label appears only when the ShowPlacements parameter is set.
        if (Core.Params.ShowPlacements)
            CreatePlacementLabel();
    }

    private void CreatePlacementLabel()
    {
        GameObject label = Instantiate(Resources.Load<GameObject>("ViewPrefabs/ViewLabel/ViewLabel"));

        if (label == null)
            return;

        label.name = "placementLabel";
        label.transform.parent = transform;
        // Offset 50 right and 60 down from the building's origin, showing the placement id.
        label.transform.localPosition = new Vector3(50, -60);

        ViewLabel viewLabel = label.GetComponent<ViewLabel>();
        viewLabel.Init(Building.PlacementId, false);
    }

    private void BuildingQueueChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        // Queue and destroy changes for any city both just re-check this building's state.
        UpdateFog();
    }


    private void BuildingDestroyChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        UpdateFog();
    }

    private void UpdateFog()
    {
        if (Building == null)
            return;

        Data.BuildingData qb = DataHelper.GetQueueBuilding(Building.Key, Building.CityId);
        Data.BuildingData buildingToDestroy = DataHelper.GetDestroyBuilding(Building.Key, Building.CityId);

        Data.BuildingData actionBuilding = qb != null ? qb : buildingToDestroy;
        // With no queue or destroy entry left, the hammer is removed and animations and effects
        // are shown again; otherwise BuildingProcessEffect adds a hammer if there is none yet.
        if (actionBuilding == null)
        {
            if (_buildingHammer != null)
            {
                Destroy(_buildingHammer);
                _buildingHammer = null;
                _animationsVisible = true;
                _effectsVisible = true;
                ToggleAnimations();
                ToggleEffects();
            }
        }
        else
        {
            BuildingProcessEffect();
        }
    }

    public void ToggleEffects()
    {
        if (_effects)
        {
            // Shown only when the city view allows effects and no hammer or finish effect has
            // hidden them.
            _effects.gameObject.SetActive(CityView_v2.Instance.ShowEffects && _effectsVisible);
        }
    }

    public void ToggleAnimations()
    {
        if (_animations)
        {
            // Animations follow the same rule, using the city view's PlayAnimations setting.
            _animations.gameObject.SetActive(CityView_v2.Instance.PlayAnimations && _animationsVisible);
        }
    }
    #endregion
}
