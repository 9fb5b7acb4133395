/*
 * Chooses, applies and tracks the display quality level. Initialize records the real screen size
 * and fetches the Android selector component on the same object, then ReInitialize asks the
 * selector for a level and caps it before applying. Apply(Settings) pushes one preset into Unity's
 * screen resolution, quality level, shader LOD and fog, then copies it into CurrentSettings, which
 * the properties read back. Pause and game-mode events go to the selector, and leaving game mode
 * re-applies a level capped at Middle.
 */
using System;
using UnityEngine;
    namespace BubbleGo
    {
        // 基础显示设置。
        public class GFXQuality : MonoBehaviour
        {
            // 画质等级
            public enum EQualityLevel
            {
                QL_Ultra = 0,
                QL_High = 1,
                QL_Middle = 2,
                QL_Low = 3,
                QL_VeryLow = 4,
            }

            /// <summary>
            /// One full preset of display options; SettingsGroup holds five, and CurrentSettings
            /// keeps a copy of whichever was last applied.
            /// </summary>
            [Serializable]
            public class Settings
            {
                // 是否隐藏装饰层（远处一般为装饰性物件，现在全放在DecorationLayer了）
                public bool HideDecorationLayer;

                // 特效粒子发射速率变更参照
                public float BoostParticleRate = 0.6f;

                // 当前修正当前特效等级
                public int CorrectFxLevel = -1;

                // 是否雾效
                public bool Fog = true;

                // 画质等级
                public int Level = -1;

                // 材质精度
                public EQualityLevel MaterialQuality;

                // 分辨率缩放系数
                public float ResolutionScale = 1;

                /// <summary>
                /// Copies field by field, so CurrentSettings never shares an instance with a preset
                /// and later edits to one leave the other unchanged.
                /// </summary>
                public void CopyFrom(Settings src)
                {
                    Level = src.Level;
                    CorrectFxLevel = src.CorrectFxLevel;
                    ResolutionScale = src.ResolutionScale;
                    MaterialQuality = src.MaterialQuality;
                    HideDecorationLayer = src.HideDecorationLayer;
                    Fog = src.Fog;
                    BoostParticleRate = src.BoostParticleRate;
                }
            }

            #region ***** 主要的数据成员 *****

            // 当前状态
            private Settings CurrentSettings = new Settings();

            // 画质等级预设（填补Enum性能等级的空白）
            public Settings[] SettingsGroup = new Settings[5];

            #endregion

            #region ***** 对外属性(Properties) *****

            // 当前效果等级
            public EQualityLevel CurrentCorrectFxLevel
            {
                // Before anything is applied this casts -1, which is not a named enum value.
                get { return (EQualityLevel) CurrentSettings.CorrectFxLevel; }
            }

           // 当前画质等级
            public EQualityLevel CurrentLevel
            {
                get { return (EQualityLevel) CurrentSettings.Level; }
            }

            // 当前设置
            public Settings CurSetting
            {
                get { return CurrentSettings; }
            }

            // 单例访问
            public static GFXQuality Instance
            {
                get { return null; }
            }

            // 当前屏幕DPI
            public float ScreenDPI
            {
                get { return FullDPI; }
            }

            // 全分辨率高
            public int ScreenHeight
            {
                get { return FullHeight; }
            }

            // 全分辨率宽
            public int ScreenWidth
            {
                get { return FullWidth; }
            }

            // 重新选择显示画质
            public void ReInitialize()
            {
                if (Selector != null)
                {
                    Selector.Initialize();

                    // Ultra or High are passed on unchanged; any level of Middle or lower quality
                    // is replaced by Middle.
                    if (Selector.InitQuality < EQualityLevel.QL_Middle)
                        Apply(Selector.InitQuality);
                    else
                        Apply(EQualityLevel.QL_Middle);

                    // The effect level is set separately from the display level, so it can stay
                    // lower than the capped display level.
                    ApplyCorrectLevelValue(Selector.InitCorrentQuality);
                }
            }

            // 每帧刷新
            public void Tick()
            {
                if (Selector != null)
                    Selector.Tick();
            }

            // 应用装饰层
            private void _ApplyHideDecorationLayer(bool bHide)
            {
            }

            public void Apply(EQualityLevel Quality)
            {
            }

            private void Apply(Settings InSettings)
            {
                // Scales from the recorded full size rather than the current one, so repeated
                // applies do not shrink the resolution; for example 1920x1080 at 0.75 gives
                // 1440x810.
                int Width = Mathf.RoundToInt(FullWidth * InSettings.ResolutionScale);
                int Height = Mathf.RoundToInt(FullHeight * InSettings.ResolutionScale);

                Screen.SetResolution(Width, Height, bFullScreen);
                // Reverses the order for Unity's quality list: Ultra (0) selects index 4 and
                // VeryLow (4) selects index 0; false leaves out the expensive changes such as
                // anti-aliasing.
                QualitySettings.SetQualityLevel(4 - InSettings.Level, false);
                // Low and VeryLow materials cap shaders at LOD 50; every other level allows up to
                // 500.
                Shader.globalMaximumLOD = (int)InSettings.MaterialQuality >= (int)EQualityLevel.QL_Low ? 50 : 500;

                _ApplyHideDecorationLayer(InSettings.HideDecorationLayer);
                RenderSettings.fog = InSettings.Fog;

                // Recorded last, so CurrentLevel and CurSetting report the preset only after all
                // of its values have been pushed to the engine.
                CurrentSettings.CopyFrom(InSettings);
            }

            // 应用到效果等级修正
            public void ApplyCorrectLevelValue(EQualityLevel quality)
            {
                CurrentSettings.CorrectFxLevel = (int)quality;
            }

            // 应用LayerCullingSetting
            public void ApplyLayerCullingSetting()
            {
                _ApplyHideDecorationLayer(CurrentSettings.HideDecorationLayer);
            }
            #endregion

            #region ***** 方法 *****

            public void Initialize()
            {
                CachedGO = gameObject;
                // Selector may be null if the component is missing, and then every forwarding
                // method does nothing.
                Selector = CachedGO.GetComponent<GFXQualitySelector_Android>();

                // 分辨率纪录
                FullWidth = Screen.width;
                FullHeight = Screen.height;
                FullDPI = Screen.dpi;
                bFullScreen = Screen.fullScreen;

                // 游戏模式
                bGameMode = false;
                // 当前设置为无效，切换后会初始化
                CurrentSettings.Level = -1;
                // Marks the state as not yet applied until ReInitialize sets real values.
                CurrentSettings.CorrectFxLevel = -1;

                // 根据设备预设重新载入
                ReInitialize();
            }

            public void OnAppPause(bool bPause)
            {
                if (Selector != null)
                    Selector.OnAppPause(bPause);
            }

            public void OnEnterGameMode()
            {
                if (Selector != null)
                {
                    Selector.OnEnterGameMode();
                    // In game mode the selector's best level is applied without the Middle cap
                    // used elsewhere.
                    Apply(Selector.InitQuality);
                    ApplyCorrectLevelValue(Selector.InitCorrentQuality);
                }

                bGameMode = true;
            }

            public void OnExitGameMode()
            {
                bGameMode = false;
                if (Selector != null)
                {
                    // The selector sees the settings still in use before they are changed below.
                    Selector.OnExitGameMode(CurrentSettings);

                    // Low and VeryLow levels are raised to Middle here, while Ultra, High and
                    // Middle are re-applied as they are.
                    if (CurrentSettings.Level > (int)EQualityLevel.QL_Middle)
                    {
                        Apply(EQualityLevel.QL_Middle);
                    }
                    else
                    {
                        Apply((EQualityLevel)CurSetting.Level);
                    }
                    ApplyCorrectLevelValue(Selector.InitCorrentQuality);
                }
            }

            #endregion

            private bool bFullScreen;
            private bool bGameMode;
            private GameObject CachedGO;

            // 设备信息纪录
            private float FullDPI = 0;

            private int FullHeight = 1080;
            private int FullWidth = 1920;

            // 设备属性选择
            private GFXQualitySelector Selector;

            private static GFXQuality instance;
        }
    }
