using UnityEngine;
using EllaNex;
using SCore;

namespace EllaNex
{
    [RequireComponent(typeof(IServiceLoadingStep))]
    public class CrossPromoController : MonoBehaviourSingleton<CrossPromoController>
    {
        public bool isEnabled = false;
        public string appCrossPromoUrl;
        public string crossPromoIdAndroid;
        public string crossPromoIdIOS;
        public int crossPromoDelay = 600;

        public UnityEngine.Events.UnityEvent OnInitCompleted;

        private string appCrossPromoId;

        private long startPauseTime;

        private bool launchedOnStart;

        private float launchedOnStartTimer = 0.0f;
        private const float START_TIME = 1.0f;

        void Awake()
        {
            startPauseTime = (System.DateTime.Now.Ticks / 10000000);
        }

        void Start()
        {
            if (NativePromoManager.Instance != null)
            {
                NativePromoManager.Instance.OnCrossPromoOpened += OnCrossPromoOpened;
                NativePromoManager.Instance.OnCrossPromoClicked += OnCrossPromoClicked;

                launchedOnStartTimer = START_TIME;

                appCrossPromoId = crossPromoIdAndroid;
#if UNITY_IOS
                appCrossPromoId = crossPromoIdIOS;
#endif
            }
            if (OnInitCompleted != null)
                OnInitCompleted.Invoke();
        }

        void Update()
        {
            launchedOnStartTimer -= Time.unscaledDeltaTime;
            if (launchedOnStartTimer < 0)
            {
                launchedOnStartTimer = START_TIME;
                TryLaunch();
            }
        }

        private void TryLaunch()
        {
            if (!launchedOnStart && Application.internetReachability != NetworkReachability.NotReachable)
            {
                launchedOnStart = true;
                ShowPromo();
            }
        }

        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                startPauseTime = (System.DateTime.Now.Ticks / 10000000);
                Debug.Log("Pause starts.");
            }
            else
            {
                long pauseTime = (System.DateTime.Now.Ticks / 10000000) - startPauseTime;
                Debug.Log("Pause ends. Time in pause (in seconds): " + pauseTime);

                if (pauseTime > crossPromoDelay && Application.internetReachability != NetworkReachability.NotReachable)
                {
                    Debug.Log("CrossPromo -----");
                    ShowPromo();
                }
            }
        }

        public void ShowPromo()
        {
            if (isEnabled && NativePromoManager.Instance != null)
            {
                NativePromoManager.Instance.InitializeCrossPromo(appCrossPromoUrl + appCrossPromoId);
            }
        }

        public void OnCrossPromoOpened(int id)
        {
            AnalyticsManager.DesignEvent("Prom_Op", id);
        }

        public void OnCrossPromoClicked(int id)
        {
            AnalyticsManager.DesignEvent("Prom_Cl", id);
        }                
    }
}
