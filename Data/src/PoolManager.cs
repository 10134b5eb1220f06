using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ¬ыступает в роли кэша дл€ контролов.
/// ƒает возможность предт€анную ресурсы новых контролов, делает Instantiate и не Destroy, а пересажипвает в этот объект.
/// ≈сли внутри контрола есть ресурсы, которые нужно удалить перед пересаживанием контрола в пул, необходимо в интерфейсе IDynamicControl реализовать методы SetUnused() и SetUsed(), чтобы Ѕанк ресурсов знал, что эти ресурсы
/// больше не нужны и их надо удалить.
/// </summary>
public class PoolManager : MonoBehaviour
{
    /// <summary>
    /// Upper bound on how many pooled controls of one type are kept by default. Callers can pass a
    /// different limit to AddControl.
    /// </summary>
    private const int MAX_POOL_COUNT = 60;

    /// <summary>
    /// Assigned nowhere in the code shown here.
    /// </summary>
    private bool _inited;
    /// <summary>
    /// —ловарь контролов, ключ - им€ контрола.
    /// </summary>
    private readonly Dictionary<string, UnityEngine.Object> _controlResourcePool = new Dictionary<string, UnityEngine.Object>();
    /// <summary>
    /// —ловарь кэшированых контролов, ключ - им€ контрола.
    /// </summary>
    private readonly Dictionary<string, Stack<DynamicControl>> _pool = new Dictionary<string, Stack<DynamicControl>>();
    /// <summary>
    /// —писок часто используемых контролов, которые нужно кешировать на старте.
    /// </summary>
    private readonly string[] ControlResourcePoolList = new[]
                                                        {
                                                            "Effects/CityEffects/CityEffects",
                                                            "ViewPrefabs/CellView/CellView",
                                                            "GUI/Dynamics/Controls/ChatPanel/ChatMessage",
                                                            "GUI/Dynamics/Panels/EmptyPanel",
                                                            "GUI/Dynamics/Panels/EmptyDialogWithShading",
                                                            "GUI/Dynamics/Controls/PanelCaption",
                                                            "GUI/Dynamics/Controls/EmptyControlWithBackground",
                                                            "GUI/Dynamics/Controls/BackgroundControl",
                                                            "GUI/Dynamics/Controls/BuildingsStorePanel/BuildingsStoreItem",
                                            
                                                            // Blocks

                                                            "GUI/Dynamics/Controls/Blocks/Description",
                                                            "GUI/Dynamics/Controls/Blocks/Improve",
                                                            "GUI/Dynamics/Controls/Blocks/Progress",
                                                            "GUI/Dynamics/Controls/Blocks/Requirement",
                                                            "GUI/Dynamics/Controls/Blocks/RequirementItem",
                                                            "GUI/Dynamics/Controls/Blocks/Bonus",
                                                            "GUI/Dynamics/Controls/Blocks/BonusItem",
                                                            "GUI/Dynamics/Controls/BuildingsPanel/RemoveBlock",
                                            
                                                            // DynamicPanel

                                                            "GUI/Dynamics/Controls/GameItem",
                                                            "GUI/Dynamics/Controls/GameItemBonus",
                                                            "GUI/Dynamics/Controls/GameItemBonusItem",
                                                        };

    /// <summary>
    /// singleton
    /// </summary>
    private static PoolManager _instance;
    /// <summary>
    /// Created lazily on first access. Create depends on PanelManager.Instance, so the panel root
    /// has to exist before the pool is first used.
    /// </summary>
    public static PoolManager Instance
    {
        get
        {
            if (_instance == null) {
                Create();
            }
            return _instance;
        }
    }

    public Transform Root
    {
        get { return transform; }
    }

    public static void Create()
    {
        // The pool object sits under the parent of the panels root, shifted 3000 units to the
        // left. Pooled controls therefore stay in the UI hierarchy but off screen.
        _instance = new GameObject("Pool") {
            transform = {
                parent = PanelManager.Instance.PanelsRoot.parent,
                localPosition = new Vector3(-3000, 0, 0),
                localScale = Vector3.one
            }
        }.AddComponent<PoolManager>();
    }

    /// <summary>
    /// ”дал€ет все контролы в пуле.
    /// ”ничтожает все контролы в пуле.
    /// ≈сли контрол ссылаетс€ на рессурс - очищаем ссылку.
    /// ≈сли контрол ссылаетс€ на другие контролы - очищаем ссылки. 
    /// </summary>
    public void Clean()
    {
        // ѕробегаемс€ по словарю. ѕо имени контрола (ключ в словаре) ищем Stack
        foreach (var pair in _pool) {

            // ƒо тех пор пока Stack не пустой
            while (pair.Value.Count > 0) {

                // ƒостаем контрол из стека и удал€ем его
                pair.Value.Pop().Clean();
            }
        }
    }

    /// <summary>
    /// ѕереносим контрол из дерева в пулл.
    /// ƒелаем его неактивным. ≈сли в пуле достаточно таких контролов, контрол уничтожаетс€. Ёто нужно дл€ того, чтоб не накопилось слишком много 
    /// не определенно созданных контролов.
    /// </summary>
    /// <param name="control">ѕомещаемый в пул объект контрол</param>
    /// <param name="maxPoolCount">ћаксимальное количество контролов одного типа в пуле</param>
    public bool AddControl(DynamicControl control, int maxPoolCount = MAX_POOL_COUNT)
    {
        // Null input is ignored and reported as not pooled.
        if (control == null) {

            return false;
        }

        // In low-memory mode nothing is pooled. The control is cleaned straight away and false is
        // returned, so the caller must not use it again.
        if (Core.Params.LowMemoryConfig) {

            control.Clean();

            return false;
        }

        // Controls are keyed by their runtime type name, so two types with the same name in
        // different namespaces share one stack. GetControl has to look them up by the same name.
        string controlName = control.GetType().Name;

        // ≈сли контрола данного типа нет в пуле, добавл€ем его
        if (!_pool.ContainsKey(controlName)) {
            // One stack is created per type the first time that type is pooled.
            _pool[controlName] = new Stack<DynamicControl>();
        }

        Stack<DynamicControl> stack = _pool[controlName];

        // ≈сли контролов данного типа уже много
        if (stack.Count >= maxPoolCount) {

            // ”ничтожаем их, не добавл€€ в пул

            control.Clean();

            // The stack is full, so the control has been cleaned instead of pooled. For example,
            // with the default limit of 60, the 61st control of a type is cleaned.
            return false;
        }

        // A control with a parent leaves it through RemoveChild. A control without one is moved
        // under the pool root directly.
        if (control.Parent != null) {
            control.Parent.RemoveChild(control);
        } else {
            control.Instance.transform.parent = Root;
        }

        // The control is marked visible before it is deactivated. It therefore comes back out of
        // the pool visible, and the Visible setter's show callbacks run here rather than on reuse.
        control.Visible = true;
        control.Pooled();

        // ”бираем позицию и дополнительные свойства контрола

        control.SetPositionAndRect(0, 0, -1, -1, true);

        // Deactivation comes last, after the reset of position and rect.
        control.Instance.SetActive(false);

        // «аносим контрол в пул
        stack.Push(control);

        return true;
    }

    /// <summary>
    /// ∆елательно вызывать чтоб не делать лишних проверок.
    /// ¬ыполн€ем приведение типов при вызове метода.
    /// ≈сли не приводитс€ к типу - возвращаем null.
    /// ≈щем в пуле контрола по имени и сразу же удал€ем его из стека пула.
    /// </summary>
    /// <typeparam name="T">ќжидаемый тип</typeparam>
    public T GetControl<T>()
    where T : DynamicControl
    {
        // The lookup uses typeof(T).Name, which must match the runtime type name used in
        // AddControl.
        string controlName = typeof (T).Name;

        // ≈сли контрола данного типа нет в пуле, возвращаем null, так будет создан новый контрол
        if (!_pool.ContainsKey(controlName)) {
            // A null result tells the caller to build a new control itself.
            return null;
        }

        Stack<DynamicControl> stack = _pool[controlName];

        // The control is popped even if the cast to T fails. In that case it is dropped from the
        // pool and null is returned.
        var control = stack.Count > 0 ? stack.Pop() as T : null;
        
        if (control != null) {
            control.Unpooled();
        }

        return control;
    }

    /// <summary>
    /// ѕо заданному пути возвращает рессурс.
    /// »щет в словаре ресурс по ключу.
    /// ≈сли находитс€ - возвращает его.
    /// </summary>
    /// <param name="path">путь, ключ в словаре</param>
    public T GetResource<T>(string path)
    where T : UnityEngine.Object
    {
        UnityEngine.Object resource;
        // A missing or not-yet-loaded path leaves resource null, so the method returns null. The
        // method also returns null when the loaded object is not a T.
        _controlResourcePool.TryGetValue(path, out resource);
        return resource as T;
    }

    /// <summary>
    /// unity callback
    /// </summary>
    private void Awake()
    {
        // The coroutine runs on PanelManager rather than on this object.
        PanelManager.Instance.StartCoroutine(PreparePool());
        // Pool filling waits for the first LanguageChanged event. The handler unsubscribes after
        // one call.
        LanguageInitializer.LanguageChanged += LanguageChangedHandler;
    }

    private bool _languageLoaded;

    private void LanguageChangedHandler()
    {
        _languageLoaded = true;
        LanguageInitializer.LanguageChanged -= LanguageChangedHandler;
    }

    private IEnumerator PreparePool()
    {
        // The short delay lets the scene settle before loading begins.
        yield return new WaitForSeconds(0.1f);

        Core.Log("PreparePool: control resources loading");
        for (int i = 0; i < ControlResourcePoolList.Length; i++) {
            if (Core.Params.LowMemoryConfig) {
                // In low-memory mode only the first two entries of the resource list are
                // preloaded.
                if (i >= 2) {
                    break;
                }
            }

            string path = ControlResourcePoolList[i];

            var request = Resources.LoadAsync<GameObject>(path);
            // Resources load asynchronously one at a time, and each is awaited before the next
            // starts.
            yield return request;
            var resource = request.asset as GameObject;

            // A failed load is logged and skipped. The remaining entries still load.
            if (!resource) {
                Core.LogError("Invalid resource path for pool: {0}", path);
                continue;
            }

            _controlResourcePool[path] = resource;
            yield return null;
        }

        Core.LogVerbose("PreparePool: resources loaded");

        // Controls are built only after a language has been loaded, presumably because they
        // display localized text.
        while (!_languageLoaded) {
            yield return null;
        }

        Core.LogVerbose("PreparePool: start fill pool");

        // Each prewarmed control is created, initialized and then parked in the pool right away.
        DynamicControl control = new PanelCaptionControl();
        control.InitializeResource();
        AddControl(control);

        yield return null;

        // In low-memory mode AddControl does not pool anything, so the loop below is skipped.
        if (Core.Params.LowMemoryConfig) {
            Core.Log("PreparePool: low memory config done");
            yield break;
        }

        // Four store items are prewarmed, one per frame to spread the cost.
        for (int i = 0; i < 4; i++) {
            control = new BuildingsStoreItem();
            control.InitializeResource();
            AddControl(control);
            yield return null;
        }

        yield return null;

        Core.Log("PreparePool: done");
        yield break;
    }
}
