// Stand-in for the Unity player itself (no engine here): the host's settings and builders, the frame loop, and the registries of live objects that the other stand-ins use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        // ---- Settings (kept by Reset) ----

        // Unscaled length of one frame in seconds.
        private static float FrameTime { get; set; } = 1f / 30f;

        // Application.dataPath.
        public static string DataPath { get; set; } = Directory.GetCurrentDirectory() + "/Assets";

        // Application.platform.
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.WindowsPlayer;

        // Application.systemLanguage.
        internal static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;

        // Folder of the PlayerPrefs file.
        public static string PlayerPrefsFolder { get; set; } = DefaultPlayerPrefsFolder();

        // Where Debug output goes (warnings and errors come prefixed "Warning: " / "Error: ").
        public static Action<string> Log { get; set; } = Console.WriteLine;

        // ---- State ----

        // Name of the last scene loaded in Single mode.
        public static string CurrentScene { get; private set; }

        // Set by Application.Quit.
        public static bool QuitRequested { get; internal set; }

        private static string DefaultPlayerPrefsFolder()
        {
            string fromEnvironment = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
            return string.IsNullOrEmpty(fromEnvironment) ? Path.Combine(Path.GetTempPath(), "bigdaddy-playerprefs") : fromEnvironment;
        }

        private sealed class SceneRequest
        {
            internal string Name;
            internal LoadSceneMode Mode;
            internal AsyncOperation Operation;
        }

        private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Func<Object>> s_ResourceBuilders = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);
        private static Func<string, Type, Object> s_ResourceFallback;
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        private static readonly List<GameObject> s_SceneObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Component> s_HookComponents = new List<Component>();
        private static readonly List<MonoBehaviour> s_StartPending = new List<MonoBehaviour>();
        private static List<Component> s_DeferredAwake = new List<Component>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<Object, double>> s_TimedDestroy = new List<KeyValuePair<Object, double>>();
        private static readonly List<SceneRequest> s_SceneRequests = new List<SceneRequest>();
        private static readonly List<SceneRequest> s_AsyncLoads = new List<SceneRequest>();
        private static readonly Dictionary<Type, bool> s_HasHooks = new Dictionary<Type, bool>();

        private static bool s_InFrame;
        private static bool s_Loading;
        private static bool s_SomethingDestroyed;
        private static int s_SceneBuildDepth;
        private static int s_ResourceBuildDepth;

        // ---- Builders ----

        public static void RegisterScene(string name, Action build)
        {
            s_Scenes[name] = build;
        }

        public static void RegisterResource(string path, Func<Object> build)
        {
            s_ResourceBuilders[path] = build;
        }

        // Asked for any path without its own builder; may return null.
        public static void RegisterResourceFallback(Func<string, Type, Object> build)
        {
            s_ResourceFallback = build;
        }

        public static void SetLayerName(int layer, string name)
        {
            LayerMask.s_Names[layer] = name;
        }

        // ---- Input ----

        public static void SetAxis(string name, float value)
        {
            Input.s_Axes[name] = value;
        }

        public static void SetButton(string name, bool down)
        {
            Input.s_Buttons.Set(name, down);
        }

        public static void SetKey(KeyCode key, bool down)
        {
            Input.s_Keys.Set(key, down);
        }

        public static void SetMouseButton(int button, bool down)
        {
            Input.s_Mouse.Set(button, down);
        }

        // ---- Running ----

        // One frame: fixed steps (FixedUpdate, engine hooks, physics, WaitForFixedUpdate), Start, Update, engine hooks,
        // coroutines, Invoke, LateUpdate, WaitForEndOfFrame, destroys, scene loads.
        public static void Step()
        {
            if (s_InFrame)
            {
                throw new InvalidOperationException("EngineHost.Step cannot be called from inside a frame.");
            }
            s_InFrame = true;
            try
            {
                // Every frame advances time by the same FrameTime in this stub, unlike Unity,
                // where each frame's length follows the real time that has passed.
                float frame = FrameTime;
                Time.s_FrameCount++;
                Time.s_UnscaledDeltaTime = frame;
                Time.s_UnscaledTime += frame;
                Time.s_DeltaTime = frame * Time.s_TimeScale;
                Time.s_Time += Time.s_DeltaTime;
                Input.BeginFrame();

                RunStarts();
                // Fixed steps run here until fixed time catches up with scaled time, with no
                // limit, unlike Unity, which caps a frame's catch-up at Time.maximumDeltaTime.
                while (Time.s_FixedTime + Time.s_FixedDeltaTime <= Time.s_Time + 1e-6)
                {
                    Time.s_FixedTime += Time.s_FixedDeltaTime;
                    Time.s_InFixedStep = true;
                    try
                    {
                        RunScripts(1);
                        RunHooks(true);
                        try
                        {
                            Physics.EngineStep();
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                        Coroutines.RunPhase(Coroutine.Wait.FixedUpdate);
                    }
                    finally
                    {
                        Time.s_InFixedStep = false;
                    }
                }

                RunStarts();
                RunScripts(0);
                RunHooks(false);
                Coroutines.RunPhase(Coroutine.Wait.NextFrame);
                Invokes.Run();
                RunScripts(2);
                Coroutines.RunPhase(Coroutine.Wait.EndOfFrame);

                ProcessDestroys();
                AdvanceAsyncLoads();
                DrainSceneRequests();
                Compact();
            }
            finally
            {
                s_InFrame = false;
            }
        }

        // Frames until that much unscaled time has passed.
        public static void Run(float seconds)
        {
            if (FrameTime <= 0f)
            {
                throw new InvalidOperationException("EngineHost.FrameTime must be positive.");
            }
            double end = Time.s_UnscaledTime + seconds;
            while (Time.s_UnscaledTime < end - 1e-6)
            {
                Step();
            }
        }

        // Frames until done() is true or maxSeconds of unscaled time have passed; returns done().
        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            if (FrameTime <= 0f)
            {
                throw new InvalidOperationException("EngineHost.FrameTime must be positive.");
            }
            double end = Time.s_UnscaledTime + maxSeconds;
            while (!done())
            {
                if (Time.s_UnscaledTime >= end - 1e-6)
                {
                    return false;
                }
                Step();
            }
            return true;
        }

        // Destroys every scene object (DontDestroyOnLoad ones too), forgets the loaded assets, drops scheduled work, and
        // puts time, input and the held settings back; builder registrations and the settings above stay.
        public static void Reset()
        {
            if (s_InFrame)
            {
                throw new InvalidOperationException("EngineHost.Reset cannot be called from inside a frame.");
            }
            // OnDestroy may make new objects, so sweep a few times.
            for (int round = 0; round < 10; round++)
            {
                GameObject[] roots = s_SceneObjects.FindAll(go => !go.m_Destroyed && (object)go.m_Transform.m_Parent == null).ToArray();
                if (roots.Length == 0)
                {
                    break;
                }
                foreach (GameObject go in roots)
                {
                    DestroyNow(go);
                }
            }
            // Assets and ScriptableObjects stay usable for whoever still holds them, but the next Load builds afresh.
            s_Assets.Clear();
            ScriptableObject.ForgetLive();

            s_SceneObjects.Clear();
            s_Behaviours.Clear();
            s_HookComponents.Clear();
            s_StartPending.Clear();
            s_DeferredAwake = new List<Component>();
            s_PendingDestroy.Clear();
            s_TimedDestroy.Clear();
            s_SceneRequests.Clear();
            s_AsyncLoads.Clear();
            s_SceneBuildDepth = 0;
            s_ResourceBuildDepth = 0;
            s_Loading = false;
            s_SomethingDestroyed = false;
            Coroutines.Clear();
            Invokes.Clear();
            Input.Clear();
            Time.ResetClocks();
            PlayerPrefs.Unload();
            Application.s_TargetFrameRate = -1;
            Screen.s_SleepTimeout = SleepTimeout.SystemSetting;
            QualitySettings.s_Level = 0;
            RenderSettings.s_AmbientIntensity = 1f;
            CurrentScene = null;
            QuitRequested = false;
        }

        // ---- Frame phases ----

        private static void RunStarts()
        {
            for (int i = 0; i < s_StartPending.Count; i++)
            {
                MonoBehaviour mb = s_StartPending[i];
                if (mb.m_Destroyed || mb.m_Started || !mb.m_EnabledState)
                {
                    continue;
                }
                mb.m_Started = true;
                ScriptInfo.Call(mb, mb.Info.Start);
            }
            s_StartPending.RemoveAll(mb => mb.m_Destroyed || mb.m_Started);
        }

        // 0 Update, 1 FixedUpdate, 2 LateUpdate: started scripts that are enabled on active objects.
        private static void RunScripts(int which)
        {
            int count = s_Behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = s_Behaviours[i];
                if (!mb.m_Started || !mb.m_EnabledState || mb.m_Destroyed)
                {
                    continue;
                }
                ScriptInfo info = mb.Info;
                MethodInfo method = which == 0 ? info.Update : which == 1 ? info.FixedUpdate : info.LateUpdate;
                if (method != null)
                {
                    ScriptInfo.CallFrameMessage(mb, method);
                }
            }
        }

        private static void RunHooks(bool fixedStep)
        {
            int count = s_HookComponents.Count;
            for (int i = 0; i < count; i++)
            {
                Component c = s_HookComponents[i];
                if (c.m_Destroyed || !c.m_GameObject.m_ActiveInHierarchy)
                {
                    continue;
                }
                Behaviour behaviour = c as Behaviour;
                if ((object)behaviour != null && !behaviour.m_Enabled)
                {
                    continue;
                }
                try
                {
                    if (fixedStep)
                    {
                        c.EngineFixedUpdate();
                    }
                    else
                    {
                        c.EngineUpdate();
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c);
                }
            }
        }

        private static void Compact()
        {
            Coroutines.Compact();
            if (!s_SomethingDestroyed)
            {
                return;
            }
            s_SomethingDestroyed = false;
            s_SceneObjects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
            s_HookComponents.RemoveAll(c => c.m_Destroyed);
            s_StartPending.RemoveAll(mb => mb.m_Destroyed);
        }

        // ---- Registries (for the object model and the other stand-ins) ----

        internal static bool BuildingResource
        {
            get { return s_ResourceBuildDepth > 0; }
        }

        internal static bool BuildingScene
        {
            get { return s_SceneBuildDepth > 0 && s_ResourceBuildDepth == 0; }
        }

        internal static IEnumerable<GameObject> EnumerateSceneObjects()
        {
            for (int i = 0; i < s_SceneObjects.Count; i++)
            {
                GameObject go = s_SceneObjects[i];
                if (!go.m_Destroyed)
                {
                    yield return go;
                }
            }
        }

        // Live scene scripts, in the order they were added.
        internal static IEnumerable<MonoBehaviour> EnumerateBehaviours()
        {
            for (int i = 0; i < s_Behaviours.Count; i++)
            {
                MonoBehaviour mb = s_Behaviours[i];
                if (!mb.m_Destroyed)
                {
                    yield return mb;
                }
            }
        }

        internal static void RegisterNewGameObject(GameObject go)
        {
            if (!go.m_IsAsset)
            {
                s_SceneObjects.Add(go);
            }
        }

        internal static void RegisterComponent(Component component)
        {
            MonoBehaviour mb = component as MonoBehaviour;
            if ((object)mb != null)
            {
                s_Behaviours.Add(mb);
                s_StartPending.Add(mb);
            }
            if (HasHooks(component.GetType()))
            {
                s_HookComponents.Add(component);
            }
        }

        internal static void RegisterClonedComponent(Component component)
        {
            component.m_IsAsset = component.m_GameObject.m_IsAsset;
            if (component.m_IsAsset)
            {
                return;
            }
            RegisterComponent(component);
            if (BuildingScene)
            {
                DeferAwake(component);
            }
        }

        internal static void DeferAwake(Component component)
        {
            component.m_DeferredAwake = true;
            s_DeferredAwake.Add(component);
        }

        private static bool HasHooks(Type type)
        {
            bool has;
            if (!s_HasHooks.TryGetValue(type, out has))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
                has = type.GetMethod("EngineUpdate", flags, null, Type.EmptyTypes, null).DeclaringType != typeof(Component)
                    || type.GetMethod("EngineFixedUpdate", flags, null, Type.EmptyTypes, null).DeclaringType != typeof(Component);
                s_HasHooks[type] = has;
            }
            return has;
        }

        // After a scene builder returns: Awake then OnEnable for each new component on an active object, in the order they were added.
        private static void RunDeferredAwakes()
        {
            List<Component> deferred = s_DeferredAwake;
            s_DeferredAwake = new List<Component>();
            foreach (Component c in deferred)
            {
                c.m_DeferredAwake = false;
            }
            foreach (Component c in deferred)
            {
                if (!c.m_Destroyed && c.m_GameObject.m_ActiveInHierarchy)
                {
                    c.EngineActivate();
                }
            }
        }

        internal static void SendApplicationQuit()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.Info.OnApplicationQuit != null)
                {
                    ScriptInfo.Call(mb, mb.Info.OnApplicationQuit);
                }
            }
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f)
            {
                s_TimedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + delay));
            }
            else if (!s_PendingDestroy.Contains(obj))
            {
                s_PendingDestroy.Add(obj);
            }
        }

        private static void ProcessDestroys()
        {
            if (s_TimedDestroy.Count > 0)
            {
                double now = Time.s_Time + 1e-6;
                for (int i = 0; i < s_TimedDestroy.Count; i++)
                {
                    if (s_TimedDestroy[i].Value <= now)
                    {
                        s_PendingDestroy.Add(s_TimedDestroy[i].Key);
                    }
                }
                s_TimedDestroy.RemoveAll(pair => pair.Value <= now || pair.Key.m_Destroyed);
            }
            for (int round = 0; round < 100 && s_PendingDestroy.Count > 0; round++)
            {
                Object[] batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_Destroyed || obj.m_Destroying)
            {
                return;
            }
            s_SomethingDestroyed = true;
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Transform transform = obj as Transform;
            if ((object)transform != null)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Component component = obj as Component;
            if ((object)component != null)
            {
                DestroyComponent(component);
                return;
            }
            ScriptableObject so = obj as ScriptableObject;
            if ((object)so != null)
            {
                so.m_Destroying = true;
                so.EngineDestroy();
                return;
            }
            obj.m_Destroyed = true;
        }

        private static List<GameObject> Hierarchy(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            CollectHierarchy(root, all);
            return all;
        }

        private static void CollectHierarchy(GameObject go, List<GameObject> all)
        {
            if (go.m_Destroyed)
            {
                return;
            }
            all.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                CollectHierarchy(child.m_GameObject, all);
            }
        }

        // OnDisable for the active ones, then OnDestroy for those that were awake, then the whole hierarchy is gone.
        private static void DestroyGameObject(GameObject root)
        {
            List<GameObject> all = Hierarchy(root);
            foreach (GameObject go in all)
            {
                go.m_Destroying = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroying = true;
                }
            }
            if (!root.m_IsAsset)
            {
                foreach (GameObject go in all)
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        c.EngineDeactivate();
                    }
                }
                foreach (GameObject go in all)
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        if (c.m_Awoken && !c.m_Destroyed)
                        {
                            c.SendOnDestroy();
                        }
                    }
                }
            }
            foreach (GameObject go in all)
            {
                go.m_Destroyed = true;
                go.m_ActiveInHierarchy = false;
                foreach (Component c in go.m_Components)
                {
                    MarkComponentDestroyed(c);
                }
            }
            Transform parent = root.m_Transform.m_Parent;
            if ((object)parent != null)
            {
                parent.m_Children.Remove(root.m_Transform);
            }
        }

        private static void DestroyComponent(Component c)
        {
            c.m_Destroying = true;
            if (!c.m_IsAsset)
            {
                c.EngineDeactivate();
                if (c.m_Awoken)
                {
                    c.SendOnDestroy();
                }
            }
            MarkComponentDestroyed(c);
            if ((object)c.m_GameObject != null)
            {
                c.m_GameObject.m_Components.Remove(c);
            }
        }

        private static void MarkComponentDestroyed(Component c)
        {
            c.m_Destroyed = true;
            c.m_EnabledState = false;
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
            }
        }

        // ---- Scenes ----

        internal static bool HasScene(string name)
        {
            return name != null && s_Scenes.ContainsKey(name);
        }

        internal static void LogUnknownScene(string name)
        {
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
        }

        // A load asked for during a frame (or during another load) waits for the end of the frame; between frames it happens at once.
        internal static void RequestSceneLoad(string name, LoadSceneMode mode, AsyncOperation operation)
        {
            SceneRequest request = new SceneRequest();
            request.Name = name;
            request.Mode = mode;
            request.Operation = operation;
            if (operation != null)
            {
                s_AsyncLoads.Add(request);
                return;
            }
            s_SceneRequests.Add(request);
            // Between frames the scene is built before this call returns, unlike Unity, where
            // SceneManager.LoadScene completes only in a later frame.
            if (!s_InFrame && !s_Loading)
            {
                DrainSceneRequests();
            }
        }

        private static void AdvanceAsyncLoads()
        {
            foreach (SceneRequest request in s_AsyncLoads.ToArray())
            {
                AsyncOperation operation = request.Operation;
                if (operation.m_Progress < 0.9f)
                {
                    // Progress rises by a fixed 0.3 each frame here (0.3, 0.6, 0.9), so with
                    // activation allowed the scene loads at the end of the fourth frame; in Unity,
                    // progress follows the real loading work.
                    operation.m_Progress = Math.Min(0.9f, operation.m_Progress + 0.3f);
                }
                else if (operation.allowSceneActivation)
                {
                    s_AsyncLoads.Remove(request);
                    s_SceneRequests.Add(request);
                }
            }
        }

        private static void DrainSceneRequests()
        {
            for (int guard = 0; guard < 100 && s_SceneRequests.Count > 0; guard++)
            {
                SceneRequest request = s_SceneRequests[0];
                s_SceneRequests.RemoveAt(0);
                LoadNow(request);
            }
        }

        private static void LoadNow(SceneRequest request)
        {
            Action build;
            if (!s_Scenes.TryGetValue(request.Name, out build))
            {
                LogUnknownScene(request.Name);
                return;
            }
            s_Loading = true;
            try
            {
                if (request.Mode == LoadSceneMode.Single)
                {
                    foreach (GameObject go in s_SceneObjects.ToArray())
                    {
                        if (!go.m_Destroyed && (object)go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad)
                        {
                            DestroyNow(go);
                        }
                    }
                    CurrentScene = request.Name;
                }
                s_SceneBuildDepth++;
                try
                {
                    build();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    s_SceneBuildDepth--;
                }
                RunDeferredAwakes();
            }
            finally
            {
                s_Loading = false;
            }
            if (request.Operation != null)
            {
                request.Operation.m_Progress = 1f;
                request.Operation.m_IsDone = true;
            }
        }

        // ---- Resources ----

        // The asset for a path: built once by its builder (or the fallback, per requested type) and cached.
        internal static Object LoadAsset(string path, Type type)
        {
            Object asset;
            if (s_Assets.TryGetValue(path, out asset) && !asset.m_Destroyed && Fits(asset, type))
            {
                return asset;
            }
            Func<Object> builder;
            if (s_ResourceBuilders.TryGetValue(path, out builder))
            {
                if ((object)asset != null && !asset.m_Destroyed)
                {
                    return asset;
                }
                asset = BuildAsset(() => builder());
                if ((object)asset != null)
                {
                    s_Assets[path] = asset;
                }
                return asset;
            }
            if (s_ResourceFallback == null)
            {
                return null;
            }
            string typedKey = path + "\n" + type.FullName;
            Object typed;
            if (s_Assets.TryGetValue(typedKey, out typed) && !typed.m_Destroyed)
            {
                return typed;
            }
            typed = BuildAsset(() => s_ResourceFallback(path, type));
            if ((object)typed != null)
            {
                if ((object)asset == null)
                {
                    s_Assets[path] = typed;
                }
                s_Assets[typedKey] = typed;
            }
            return typed;
        }

        private static bool Fits(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset))
            {
                return true;
            }
            GameObject go = asset as GameObject;
            return (object)go != null && typeof(Component).IsAssignableFrom(type) && go.GetComponent(type) != null;
        }

        private static Object BuildAsset(Func<Object> build)
        {
            s_ResourceBuildDepth++;
            try
            {
                return build();
            }
            finally
            {
                s_ResourceBuildDepth--;
            }
        }
    }
}
