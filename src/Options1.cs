/*
 * Holds the game's user settings for gameplay, key bindings, graphics and sound in actualSettings,
 * and pushes graphics values out to Unity's QualitySettings, a post-processing profile, the
 * Tenkoku sky module and the Ceto water components as they are set. On Awake it publishes itself
 * through the static instance field, builds the list of allowed screen resolutions, loads every
 * value from PlayerPrefs with fallbacks taken from daffaultSettings, and then replaces a saved
 * resolution that is not in the allowed list. Most setters store the value and apply it at once,
 * so loading and resetting both change the running game. Screen size and fullscreen take effect
 * only through UpdateResolution. Key queries read the bound KeyCodes live, and menu stepping uses
 * a hold-to-repeat timer that Update resets once the keys are let go.
 */
using Ceto;
using System;
using Tenkoku.Core;
using UnityEngine;
using UnityEngine.PostProcessing;

/// <summary>
/// Awake runs LoadSettings, whose setters dereference postProcessingProfile, tenkokuModule,
/// projectGrid and waveSpectrum, so those fields and both SettingsSave fields must be non-null
/// before this component wakes.
/// </summary>
public class Options1 : MonoBehaviour
{
    /// <summary>
    /// Set to this in Awake and not cleared in this class; with several Options1 objects, the one
    /// whose Awake ran last is the one it refers to.
    /// </summary>
    public static Options1 instance;

    /// <summary>
    /// Filled by LoadAllowdResolutions and read by FindResolutionIndex and CheckGraphicSettings, so
    /// it is null until Awake has run.
    /// </summary>
    public Resolution[] allowedResolutions;
    /// <summary>
    /// Parallel to allowedResolutions index for index, each entry formatted like "1920 X 1080".
    /// </summary>
    public string[] allowedResolutionsNames;

    /// <summary>
    /// Source of every PlayerPrefs fallback and of the values the Default* methods restore; only
    /// read here, never written.
    /// </summary>
    public SettingsSave daffaultSettings;
    /// <summary>
    /// The live values that every property below reads and writes; PlayerPrefs is written from it
    /// only when a Save method is called.
    /// </summary>
    public SettingsSave actualSettings;

    public PostProcessingProfile postProcessingProfile;
    public TenkokuModule tenkokuModule;
    public ProjectedGrid projectGrid;
    public WaveSpectrum waveSpectrum;

    #region Controls

    /// <summary>
    /// Set by each CaneMoveCursor call and cleared by ResetMoveCursor in Update; if one Update
    /// passes with no call in between, both timers go back to their start values.
    /// </summary>
    bool holdCursorMove = false;
    /// <summary>
    /// Delay in seconds before a held step key starts repeating, followed by the repeat interval.
    /// The same 0.3 and 0.15 values are written again in CaneMoveCursor and ResetMoveCursor, and
    /// CaneMoveCursor tests initCursorMoveTime == 0.3f to spot a fresh press, so the delay has to
    /// be changed in all those places together.
    /// </summary>
    float initCursorMoveTime = 0.30f;
    float cursorMoveTime = 0.15f;

    #region Menu Controls

    /// <summary>
    /// Inspector-bound menu keys; unlike the gameplay bindings in actualSettings they are never
    /// saved to or loaded from PlayerPrefs.
    /// </summary>
    [Header("Menu Controls")]

    [SerializeField]
    private KeyCode menuRight;

    [SerializeField]
    private KeyCode menuLeft;

    [SerializeField]
    private KeyCode menuBack;

    [SerializeField]
    private KeyCode pause;

    #endregion

    #endregion

    #region Default Settings

    /// <summary>
    /// Signature for the static updateLightShadowResolution event declared with the graphics
    /// properties; it carries a rendering LightShadowResolution value.
    /// </summary>
    public delegate void updateLightShadowResolutionDelegate(UnityEngine.Rendering.LightShadowResolution lightShadowResolution);
     

    /// <summary>
    /// Read-only views over daffaultSettings, read fresh on every access; they serve as PlayerPrefs
    /// fallbacks in the Load methods and as the targets of the Default methods.
    /// </summary>
    public bool invertXDef { get { return daffaultSettings.invertlookX; } }
    public bool invertYDef { get { return daffaultSettings.invertlookY; } }
    public int sensitivityDef { get { return daffaultSettings.sensitivity; } }
    public bool autoAimDef { get { return daffaultSettings.autoaim; } }
    public bool autoJumpDef { get { return daffaultSettings.autojump; } }
    public bool allowHintsDef { get { return daffaultSettings.allowHints; } }
    public int creativeFlySpeedDef { get { return daffaultSettings.creativeFlySpeed; } }


    public bool sunShaftsDef { get { return daffaultSettings.sunShafts; } }
    public bool smallCubesDef { get { return daffaultSettings.smallCubes; } }
    public bool guiOnDef { get { return daffaultSettings.guiOn; } }

    public float musicDef { get { return daffaultSettings.music; } }
    public float sfxDef { get { return daffaultSettings.sfx; } }

    public int screenWidthDef { get { return daffaultSettings.screenWidth; } }
    public int screenHeightDef { get { return daffaultSettings.screenHeight; } }
    public bool fullscreenDef { get { return daffaultSettings.fullScreen; } }
    /// <summary>
    /// Graphics defaults come from graphicPresets[defaultGraphicPressetIndex], while the live
    /// properties always use graphicPresets[0] of actualSettings, so a reset copies the chosen
    /// preset's values into slot 0 field by field. An index outside the array throws on read.
    /// </summary>
    public int texturesQualityDef { get { return daffaultSettings.graphicPresets[daffaultSettings.defaultGraphicPressetIndex].textureQuality; } }
    public int antiAliasingDef { get { return daffaultSettings.graphicPresets[daffaultSettings.defaultGraphicPressetIndex].antiAliasing; } }
    public int shadowResolutionDef { get { return daffaultSettings.graphicPresets[daffaultSettings.defaultGraphicPressetIndex].shadowResolution; } }
    public int shadowDistanceDef { get { return daffaultSettings.graphicPresets[daffaultSettings.defaultGraphicPressetIndex].shadowDistance; } }
    public int waterResolutionDef { get { return daffaultSettings.graphicPresets[daffaultSettings.defaultGraphicPressetIndex].waterResolution; } }
    public int waterQualityDef { get { return daffaultSettings.graphicPresets[daffaultSettings.defaultGraphicPressetIndex].waterQuality; } }
    public int skyCloudQualityDef { get { return daffaultSettings.graphicPresets[daffaultSettings.defaultGraphicPressetIndex].skyCloudQuality; } }
    public int skyCloudDetailDef { get { return daffaultSettings.graphicPresets[daffaultSettings.defaultGraphicPressetIndex].skyCloudDetail; } }
    public bool skyUseTemporalyAntialiasingDef { get { return daffaultSettings.graphicPresets[daffaultSettings.defaultGraphicPressetIndex].skyUseTemporalyAntialiasing; } }
    public bool ambientOclusionDef { get { return daffaultSettings.ambientOclusion; } }
    public bool bloomDef { get { return daffaultSettings.bloom; } }
    public bool vignetteDef { get { return daffaultSettings.vignette; } }
    public int gammaDef { get { return daffaultSettings.gamma; } }
    #endregion

    #region Setters And Getters

    #region Gameplay Settings

    /// <summary>
    /// invertlook reads and writes invertlookX, and invertlookx below maps to invertlookY; the
    /// PlayerPrefs keys InvertLook and InvertLookx follow the property names.
    /// </summary>
    public bool invertlook
    {
        get { return actualSettings.invertlookX; }
        set { actualSettings.invertlookX = value; }
    }

    public bool invertlookx
    {
        get { return actualSettings.invertlookY; }
        set { actualSettings.invertlookY = value; }
    }

    public int sensitivity
    {
        get { return actualSettings.sensitivity; }
        set { actualSettings.sensitivity = value; }
    }

    public bool autoaim
    {
        get { return actualSettings.autoaim; }
        set { actualSettings.autoaim = value; }
    }

    public bool autojump
    {
        get { return actualSettings.autojump; }
        set { actualSettings.autojump = value; }
    }

    public bool allowHints
    {
        get { return actualSettings.allowHints; }
        set { actualSettings.allowHints = value; }
    }

    /// <summary>
    /// Derived from creativeFlySpeed by its setter and not saved itself; it is the zero vector
    /// until that setter first runs, which LoadGamePlaySettings does during Awake.
    /// </summary>
    internal Vector3 creativeFlySpeedVec;
    public int creativeFlySpeed
    {
        get { return actualSettings.creativeFlySpeed; }
        set
        {
            actualSettings.creativeFlySpeed = value;
            // value / 10 is the Lerp factor, and Mathf.Lerp clamps it to 0..1, so speeds above 10
            // behave like 10. Example: 5 gives horizontal 0.05 + 0.95 * 0.5 = 0.525 and vertical
            // 0.025 + 0.475 * 0.5 = 0.2625; 0 gives (0.05, 0.025, 0.05), 10 gives (1, 0.5, 1).
            float flySpd = Mathf.Lerp(0.05f, 1f, ((float)value) / 10f);
            creativeFlySpeedVec = new Vector3(flySpd, Mathf.Lerp(0.025f, 0.5f, ((float)value) / 10f), flySpd);
        }
    }
    #endregion

    #region Graph. Settings

    public static event updateLightShadowResolutionDelegate updateLightShadowResolution;

    public bool Sunshafts
    {

        get { return actualSettings.sunShafts; }
        set
        {
            // UpdateSunshafts runs only when the flag actually changes, so loading a value equal
            // to what actualSettings already held leaves the sky untouched; OnLevelFinishLoaded
            // reapplies it after every scene load.
            if (value != actualSettings.sunShafts)
            {
                actualSettings.sunShafts = value;
                UpdateSunshafts();
            }
        }
    }
    /// <summary>
    /// smallcubes and GUIOn only store their flag and have no side effect in this class.
    /// </summary>
    public bool smallcubes
    {
        get { return actualSettings.smallCubes; }
        set
        {
            actualSettings.smallCubes = value;
        }
    }
    public bool GUIOn
    {
        get { return actualSettings.guiOn; }
        set
        {
            actualSettings.guiOn = value;
        }
    }

    #endregion

    #region Sound Settings

    public float MusicSound
    {
        get { return actualSettings.music; }
        set
        {
            // Exact float comparison: UpdateMusicEvent fires only on a real change, and the null
            // check skips the call when no listener is attached.
            if (actualSettings.music != value)
            {
                actualSettings.music = value;
                if (UpdateMusicEvent != null)
                {
                    UpdateMusicEvent();
                }
            }
        }
    }

    public float SfxSound
    {
        get { return actualSettings.sfx; }
        set
        {
            if (actualSettings.sfx != value)
            {
                actualSettings.sfx = value;
                if (UpdateSfxEvent != null)
                {
                    UpdateSfxEvent();
                }
            }
        }
    }

    /// <summary>
    /// The audio events carry no arguments, so a listener reads the new volume or mute state back
    /// through the properties; being static, they are shared by all Options1 instances.
    /// </summary>
    public delegate void UpdateAudio();
    public static event UpdateAudio UpdateMusicEvent;
    public static event UpdateAudio UpdateSfxEvent;

    /// <summary>
    /// Unlike the volume setters, mute raises both audio events on every assignment, even when the
    /// flag does not change.
    /// </summary>
    public bool mute
    {
        get { return actualSettings.mute; }
        set
        {
            actualSettings.mute = value;

            if (UpdateMusicEvent != null)
            {
                UpdateMusicEvent();
            }
            if (UpdateSfxEvent != null)
            {
                UpdateSfxEvent();
            }
        }
    }

    #endregion

    #region Graph Settings

    /// <summary>
    /// screenWidth, screenHeight and fullscreen only store their values; the screen changes only
    /// when UpdateResolution is called, so set all three first and then call it.
    /// </summary>
    public int screenWidth
    {
        get { return actualSettings.screenWidth; }
        set
        {
            if (actualSettings.screenWidth != value)
            {
                actualSettings.screenWidth = value;

            }
        }
    }

    public int screenHeight
    {
        get { return actualSettings.screenHeight; }
        set
        {
            if (actualSettings.screenHeight != value)
            {
                actualSettings.screenHeight = value;
            }
        }
    }

    /// <summary>
    /// Applies the stored width, height and fullscreen flag in one Screen.SetResolution call, then
    /// asks UI elements to rescale.
    /// </summary>
    public void UpdateResolution()
    {
        Debug.Log("Settings>> Set Screen Resolution: fullscreen = " + actualSettings.fullScreen + ", width = " + actualSettings.screenWidth + ", heigh = " + actualSettings.screenHeight);
        Screen.SetResolution(actualSettings.screenWidth, actualSettings.screenHeight, actualSettings.fullScreen);

        // FindObjectsOfType returns only active objects, so an inactive RectTransformRescale is
        // not rescaled by this call.
        RectTransformRescale[] rectTransformRescale = FindObjectsOfType<RectTransformRescale>();

        foreach (RectTransformRescale r in rectTransformRescale)
        {
            r.Rescale();
        }
    }

    public bool fullscreen
    {
        get { return actualSettings.fullScreen; }
        set
        {
            if (actualSettings.fullScreen != value)
            {
                actualSettings.fullScreen = value;
            }
        }
    }

    public int texturesQuality
    {
        get { return actualSettings.graphicPresets[0].textureQuality; }
        set
        {
            actualSettings.graphicPresets[0].textureQuality = value;
            // The stored value is always written; QualitySettings is touched only when the derived
            // limit differs from the current one.
            int masterTextureQuality = GetTexturesQuality();

            if (QualitySettings.masterTextureLimit != masterTextureQuality)
            {
                Debug.Log("Settings>> Set Texture Quality = " + actualSettings.graphicPresets[0].textureQuality);
                QualitySettings.masterTextureLimit = masterTextureQuality;
            }
        }
    }

    /// <summary>
    /// Inverts the 0..3 quality scale into Unity's masterTextureLimit, where 0 is full resolution.
    /// Example: quality 3 gives limit 0, quality 1 gives 2, and values above 3 or below 0 clamp to
    /// limit 0 or 3.
    /// </summary>
    public int GetTexturesQuality()
    {
        return Mathf.Clamp(3 - actualSettings.graphicPresets[0].textureQuality, 0, 3);
    }

    public int antiAliasing
    {
        get { return actualSettings.graphicPresets[0].antiAliasing; }
        set
        {
            // Returns without any effect when the value is unchanged, so a loaded value equal to
            // the current one does not touch the post-processing profile.
            if (actualSettings.graphicPresets[0].antiAliasing != value)
            {
                actualSettings.graphicPresets[0].antiAliasing = value;

                Debug.Log("Settings>> Set Antialiasing = " + actualSettings.graphicPresets[0].antiAliasing);

                // 0 turns antialiasing off; any other value enables it with the settings chosen by
                // GetAntialiasingSettings.
                if (actualSettings.graphicPresets[0].antiAliasing == 0)
                {                  
                    postProcessingProfile.antialiasing.enabled = false;                   
                }
                else
                {                   
                    postProcessingProfile.antialiasing.enabled = true;                   
                    postProcessingProfile.antialiasing.settings = GetAntialiasingSettings( );                   
                    
                }
            }
        }
    }

    /// <summary>
    /// Maps 2 to 5 to FXAA presets of rising quality, with 3 using the model's defaultSettings; 1,
    /// negatives and anything above 5 fall through to fxaaExtemePerfomance.
    /// </summary>
    public AntialiasingModel.Settings GetAntialiasingSettings()
    {
        switch (actualSettings.graphicPresets[0].antiAliasing)
        {
            case 2: return AntialiasingModel.Settings.fxaaPerfomance;                
            case 3: return AntialiasingModel.Settings.defaultSettings;                
            case 4: return AntialiasingModel.Settings.fxaaQuality;                
            case 5: return AntialiasingModel.Settings.fxaaExtremeQuality;                
            default: return AntialiasingModel.Settings.fxaaExtemePerfomance;                
        }
    }

    public int shadowResolution
    {
        get { return actualSettings.graphicPresets[0].shadowResolution; }
        set
        {
            actualSettings.graphicPresets[0].shadowResolution = value;
            // The stored value is always written; QualitySettings.shadowResolution is assigned
            // only when the mapped level differs from the current one.
            ShadowResolution shadowRes = GetShadowResolution();

            if (QualitySettings.shadowResolution != shadowRes)
            {
                Debug.Log("Settings>> Shadow Resolutin = " + actualSettings.graphicPresets[0].shadowResolution);
                QualitySettings.shadowResolution = shadowRes;
            }
        }
    }

    /// <summary>
    /// 0, 1 and 2 map to Low, Medium and High; every other value, negatives included, gives
    /// VeryHigh.
    /// </summary>
    public ShadowResolution GetShadowResolution()
    {
        switch (actualSettings.graphicPresets[0].shadowResolution)
        {
            case 0: return UnityEngine.ShadowResolution.Low;              
            case 1: return UnityEngine.ShadowResolution.Medium;               
            case 2: return UnityEngine.ShadowResolution.High;         
            default: return ShadowResolution.VeryHigh;               
        }
    }

    public int shadowDistance
    {
        get { return actualSettings.graphicPresets[0].shadowDistance; }
        set
        {
            actualSettings.graphicPresets[0].shadowDistance = value;

            Debug.Log("Settings>> Shadow Distance = " + actualSettings.graphicPresets[0].shadowDistance);
            // Spreads 0..4 over 70..140 units, clamped at both ends. Example: 2 gives 105, and 6
            // gives 140 like 4.
            QualitySettings.shadowDistance = Mathf.Lerp(70, 140, ((float)actualSettings.graphicPresets[0].shadowDistance) / 4f);
        }
    }

    public int waterResolution
    {
        get { return actualSettings.graphicPresets[0].waterResolution; }
        set
        {
            actualSettings.graphicPresets[0].waterResolution = value;

            Debug.Log("Settings>> Water Resolution = " + actualSettings.graphicPresets[0].waterResolution);
            // The stored int is cast straight to MESH_RESOLUTION, so the numbering used in menus
            // and presets must match that enum's underlying values.
            projectGrid.resolution = (MESH_RESOLUTION)actualSettings.graphicPresets[0].waterResolution;
        }
    }

    public int waterQuality
    {
        get { return actualSettings.graphicPresets[0].waterQuality; }
        set
        {
            actualSettings.graphicPresets[0].waterQuality = value;

            Debug.Log("Settings>> Water Quality = " + actualSettings.graphicPresets[0].waterQuality);
            // Water quality is applied as an FFT size picked by GetFOURIER_SIZE.
            waveSpectrum.fourierSize = GetFOURIER_SIZE();
        }
    }

    /// <summary>
    /// 0 gives the 32 size, 1 the 64 size, and every other value, negatives included, the 128 size,
    /// all CPU variants.
    /// </summary>
    public FOURIER_SIZE GetFOURIER_SIZE()
    {
        switch (actualSettings.graphicPresets[0].waterQuality)
        {
            case 0: return FOURIER_SIZE.LOW_32_CPU;
            case 1: return FOURIER_SIZE.MEDIUM_64_CPU;
            default: return FOURIER_SIZE.HIGH_128_CPU;
        }
    }

    public int skyCloudQuality
    {
        get { return actualSettings.graphicPresets[0].skyCloudQuality; }
        set
        {
            actualSettings.graphicPresets[0].skyCloudQuality = value;

            Debug.Log("Settings>> Cloud Quality = " + actualSettings.graphicPresets[0].skyCloudQuality);
            // Spreads 0..10 over 0.5..1.25, clamped. Example: 4 gives 0.5 + 0.75 * 0.4 = 0.8.
            tenkokuModule.cloudQuality = Mathf.Lerp(.5f, 1.25f, ((float)actualSettings.graphicPresets[0].skyCloudQuality) / 10f);
        }
    }

    public int skyCloudDetail
    {
        get { return actualSettings.graphicPresets[0].skyCloudDetail; }
        set
        {
            actualSettings.graphicPresets[0].skyCloudDetail = value;

            Debug.Log("Settings>> Cloud Detail = " + actualSettings.graphicPresets[0].skyCloudDetail);
            // Spreads 0..10 over 0.45..2, clamped. Example: 5 gives 0.45 + 1.55 * 0.5 = 1.225.
            tenkokuModule.cloudDetail = Mathf.Lerp(.45f, 2, ((float)actualSettings.graphicPresets[0].skyCloudDetail) / 10f);
        }
    }

    public bool skyUseTemporalyAntialiasing
    {
        get { return actualSettings.graphicPresets[0].skyUseTemporalyAntialiasing; }
        set
        {
            actualSettings.graphicPresets[0].skyUseTemporalyAntialiasing = value;

            Debug.Log("Settings>> Sky Use Temporaly Antialiasing = " + actualSettings.graphicPresets[0].skyUseTemporalyAntialiasing);
            // Applied to the tenkokuModule field, whereas sun shafts are applied to whichever
            // TenkokuModule UpdateSunshafts finds in the scene.
            tenkokuModule.useTemporalAliasing = actualSettings.graphicPresets[0].skyUseTemporalyAntialiasing;
        }
    }
    
    public bool ambientOclusion
    {
        get { return actualSettings.ambientOclusion; }
        set
        {
            actualSettings.ambientOclusion = value;

            Debug.Log("Settings>> Ambitent Oclusion = " + actualSettings.ambientOclusion);
            // The effect is switched on the shared profile's model, so every camera using
            // postProcessingProfile sees the change.
            postProcessingProfile.ambientOcclusion.enabled = actualSettings.ambientOclusion;
        }
    }

    public bool bloom
    {
        get { return actualSettings.bloom; }
        set
        {
            actualSettings.bloom = value;

            postProcessingProfile.bloom.enabled = actualSettings.bloom;
        }
    }

    /// <summary>
    /// Not stored in actualSettings or saved; the intensity lives only in the profile's bloom
    /// settings, rebuilt from the current ones.
    /// </summary>
    public void SetBloomIntenzity(float intenzity)
    {
        postProcessingProfile.bloom.settings = BloomModel.Settings.NewSettingsWithIntensizy(intenzity, postProcessingProfile.bloom.settings);
    }

    public bool vignette
    {
        get { return actualSettings.vignette; }
        set
        {
            actualSettings.vignette = value;

            Debug.Log("Settings>> Vignette = " + actualSettings.vignette);
            postProcessingProfile.vignette.enabled = actualSettings.vignette;
        }
    }

    public int gamma
    {
        get { return actualSettings.gamma; }
        set
        {
            actualSettings.gamma = value;

            Debug.Log("Settings>> Gamma = " + actualSettings.gamma);
            // Maps -10..10 onto -0.06..0.06; the int sum is divided by 20.0f, so no integer
            // truncation happens. Example: gamma 0 gives 0, gamma 5 gives 0.03, and values beyond
            // ±10 clamp to ±0.06.
            postProcessingProfile.colorGrading.settings = ColorGradingModel.Settings.SetLinearGama(Mathf.Lerp(-.06f, .06f, (10 + actualSettings.gamma) / 20.0f), postProcessingProfile.colorGrading.settings);
        }
    }

    #endregion

    #region Controls Settings

    #region Up Key

    /// <summary>
    /// Each binding has three queries mirroring Input.GetKey, GetKeyUp and GetKeyDown: held,
    /// released this frame, pressed this frame. They read actualSettings at call time, so a rebind
    /// takes effect on the next call.
    /// </summary>
    public bool MoveUP_Key()
    {
        return (Input.GetKey(actualSettings.moveUp));
    }

    public bool MoveUP_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.moveUp));
    }

    public bool MoveUP_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.moveUp));
    }

    #endregion

    #region Down Key

    public bool MoveDown_Key()
    {
        return (Input.GetKey(actualSettings.moveDown));
    }

    public bool MoveDown_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.moveDown));
    }

    public bool MoveDown_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.moveDown));
    }

    #endregion

    #region Right Key

    public bool MoveRight_Key()
    {
        return (Input.GetKey(actualSettings.moveRight));
    }

    public bool MoveRight_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.moveRight));
    }

    public bool MoveRight_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.moveRight));
    }

    #endregion

    #region  Left Key

    public bool MoveLeft_Key()
    {
        return (Input.GetKey(actualSettings.moveLeft));
    }

    public bool MoveLeft_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.moveLeft));
    }

    public bool MoveLeft_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.moveLeft));
    }

    #endregion

    #region Build Use Auto Aim Key


    public bool CreateUse_Key()
    {
        return (Input.GetKey(actualSettings.createUseAutoAim));
    }

    public bool CreateUse_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.createUseAutoAim));
    }

    public bool CreateUse_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.createUseAutoAim));
    }

    #endregion

    #region Destroy Block Kill Enemy Key

    public bool DestroyAttack_Key()
    {
        return (Input.GetKey(actualSettings.destroyAttack));
    }

    public bool DestroyAttack_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.destroyAttack));
    }

    public bool DestroyAttack_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.destroyAttack));
    }

    #endregion

    #region Detonate Mines Key

    public bool DetonateMines_Key()
    {
        return (Input.GetKey(actualSettings.detonateMines));
    }

    public bool DetonateMines_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.detonateMines));
    }

    public bool DetonateMines_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.detonateMines));
    }

    #endregion

    #region Drop Item Fly On/of Key

    public bool DropFly_Key()
    {
        return (Input.GetKey(actualSettings.dropItemFlyOnOf));
    }

    public bool DropFly_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.dropItemFlyOnOf));
    }

    public bool DropFly_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.dropItemFlyOnOf));
    }

    #endregion

    #region Jump Fly Up Key

    public bool JumpFlyUp_Key()
    {
        return (Input.GetKey(actualSettings.jumpFlyUp));
    }

    public bool JumpFlyUp_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.jumpFlyUp));
    }

    public bool JumpFlyUp_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.jumpFlyUp));
    }

    #endregion

    #region Jump Fly Down Key

    public bool JumpFlyDonw_Key()
    {
        return (Input.GetKey(actualSettings.jumpFlyDown));
    }

    public bool JumpFlyDonw_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.jumpFlyDown));
    }

    public bool JumpFlyDonw_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.jumpFlyDown));
    }

    #endregion

    #region Previous Item Key

    public bool PreviousItem_Key()
    {
        return (Input.GetKey(actualSettings.previousItem));
    }

    public bool PreviousItem_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.previousItem));
    }

    public bool PreviousItem_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.previousItem));
    }

    #endregion

    #region Next Item Key

    public bool NextItem_Key()
    {
        return (Input.GetKey(actualSettings.nextItem));
    }

    public bool NextItem_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.nextItem));
    }

    public bool NextItem_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.nextItem));
    }

    #endregion

    #region Switch View Key

    public bool SwitchView_Key()
    {
        return (Input.GetKey(actualSettings.switchView));
    }

    public bool SwitchView_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.switchView));
    }

    public bool SwitchView_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.switchView));
    }

    #endregion

    #region Inventory Key

    public bool Inventory_Key()
    {
        return (Input.GetKey(actualSettings.inventory));
    }

    public bool Inventory_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.inventory));
    }

    public bool Inventory_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.inventory));
    }

    #endregion

    #region Help Key

    public bool Help_Key()
    {
        return (Input.GetKey(actualSettings.help));
    }

    public bool Help_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.help));
    }

    public bool Help_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.help));
    }

    #endregion

    #region Sail Forward Key

    public bool SailForward_Key()
    {
        return (Input.GetKey(actualSettings.sailForward));
    }

    public bool SailForward_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.sailForward));
    }

    public bool SailForward_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.sailForward));
    }

    #endregion

    #region Sail Backward Gui On Off Key

    /// <summary>
    /// Reads the sailBackwardGuiOnOff binding; the same key serves under the SailBackward name.
    /// </summary>
    public bool SailBackward_Key()
    {
        return (Input.GetKey(actualSettings.sailBackwardGuiOnOff));
    }

    public bool SailBackward_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.sailBackwardGuiOnOff));
    }

    public bool SailBackward_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.sailBackwardGuiOnOff));
    }

    #endregion

    #region Sail Paddle Right Key

    public bool SailRight_Key()
    {
        return (Input.GetKey(actualSettings.sailPaddleRight));
    }

    public bool SailRight_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.sailPaddleRight));
    }

    public bool SailRight_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.sailPaddleRight));
    }
#endregion

#region Sail Paddle Left Key

    public bool SailLeft_Key()
    {
        return (Input.GetKey(actualSettings.sailPaddleLeft));
    }

    public bool SailLeft_KeyUp()
    {
        return (Input.GetKeyUp(actualSettings.sailPaddleLeft));
    }

    public bool SailLeft_KeyDown()
    {
        return (Input.GetKeyDown(actualSettings.sailPaddleLeft));
    }

    #endregion

    #endregion

    #region Menu Controls
    #region Up

    /// <summary>
    /// The menu queries keep one fixed shape per action; of the directional ones only
    /// MenuRight_KeyDown and MenuLeft_KeyDown read a key.
    /// </summary>
    public bool MenuUp_Key()
    {
        return false;   //no menu up
    }

    public bool MenuUp_KeyUp()
    {
        return false;   //no menu up
    }

    public bool MenuUp_KeyDown()
    {
        return false;   //no menu up
    }

    #endregion

    #region Down

    public bool MenuDown_Key()
    {
        return false;   //no menu down
    }

    public bool MenuDown_KeyUp()
    {
        return false;   //no menu down
    }

    public bool MenuDown_KeyDown()
    {
        return false;   //no menu down
    }

    #endregion

    #region Right

    public bool MenuRight_Key()
    {
        return false; //no right
    }

    public bool MenuRight_KeyUp()
    {
        return false; //no right
    }

    /// <summary>
    /// Fires only on the press frame of menuRight; the held, repeating step is MenuStepRightKey,
    /// driven by the nextItem binding instead.
    /// </summary>
    public bool MenuRight_KeyDown()
    {
        return Input.GetKeyDown(menuRight);
    }

    #endregion

    #region Left

    public bool MenuLeft_Key()
    {
        return false; //no left
    }

    public bool MenuLeft_KeyUp()
    {
        return false; //no left
    }

    public bool MenuLeft_KeyDown()
    {
        return Input.GetKeyDown(menuLeft);
    }

    #endregion

    #region Both Direction
    /// <summary>
    /// The &amp;&amp; short-circuits, so CaneMoveCursor runs, and marks the hold, only while
    /// nextItem is down; scrolling the wheel down also steps right on every frame it reports
    /// movement, bypassing the repeat timer.
    /// </summary>
    public bool MenuStepRightKey()
    {
        return (NextItem_Key() && CaneMoveCursor()) || Input.GetAxis("Mouse ScrollWheel") < 0f;
    }

    /// <summary>
    /// Mirror of MenuStepRightKey: previousItem held, paced by the repeat timer, or the wheel
    /// scrolled up.
    /// </summary>
    public bool MenuStepLeftKey()
    {
        return (PreviousItem_Key() && CaneMoveCursor()) || Input.GetAxis("Mouse ScrollWheel") > 0f;
    }

    #endregion
    #region Second Up

    public bool MenuSecondUp_Key()
    {
        return false; //no second
    }

    public bool MenuSecondUp_KeyUp()
    {
        return false; //no second
    }

    public bool MenuSecondUp_KeyDown()
    {
        return false; //no second
    }

    #endregion

    #region Second Down

    public bool MenuSecondDown_Key()
    {
        return false; //no second
    }

    public bool MenuSecondDown_KeyUp()
    {
        return false; //no second
    }

    public bool MenuSecondDown_KeyDown()
    {
        return false; //no second
    }

    #endregion

    #region Second Right

    public bool MenuSecondRight_Key()
    {
        return false; //no second
    }

    public bool MenuSecondRight_KeyUp()
    {
        return false; //no second
    }

    public bool MenuSecondRight_KeyDown()
    {
        return false; //no second
    }

    #endregion

    #region Second Left

    public bool MenuSecondLeft_Key()
    {
        return false; //no second
    }

    public bool MenuSecondLeft_KeyUp()
    {
        return false; //no second
    }

    public bool MenuSecondLeft_KeyDown()
    {
        return false; //no second
    }

    #endregion

    #region Zoom In

    public bool MenuZoomIn_Key()
    {
        return false;//no zoom in
    }

    public bool MenuZoomIn_KeyUp()
    {
        return false;//no zoom in
    }

    public bool MenuZoomIn_KeyDown()
    {
        return false;//no zoom in
    }

    #endregion

    #region Zoom Out

    public bool MenuZoomOut_Key()
    {
        return false; //no zoom out
    }

    public bool MenuZoomOut_KeyUp()
    {
        return false; //no zoom out
    }

    public bool MenuZoomOut_KeyDown()
    {
        return false; //no zoom out
    }

    #endregion

    #region Save

    public bool MenuSave_Key()
    {
        return false;//no save now
    }

    public bool MenuSave_KeyUp()
    {
        return false;//no save now
    }

    public bool MenuSave_KeyDown()
    {
        return false;//no save now
    }

    #endregion

    #region Default

    public bool MenuDefault_Key()
    {

        return false;//no default now
    }

    public bool MenuDefault_KeyUp()
    {

        return false;//no default now
    }

    public bool MenuDefault_KeyDown()
    {

        return false;//no default now
    }

    #endregion

    #region Submit

    public bool MenuSubmit_Key()
    {
        return false; // no submit
    }

    public bool MenuSubmit_KeyUp()
    {
        return false; // no submit
    }

    public bool MenuSubmit_KeyDown()
    {
        return false; // no submit
    }

    #endregion

    #region Back

    /// <summary>
    /// Back and pause use the inspector keys, not actualSettings, so they cannot be rebound through
    /// the saved controls.
    /// </summary>
    public bool MenuBack_Key()
    {
        return Input.GetKey(menuBack);
    }

    public bool MenuBack_KeyUp()
    {
        return Input.GetKeyUp(menuBack);
    }

    public bool MenuBack_KeyDown()
    {
        return Input.GetKeyDown(menuBack);
    }

    #endregion

    #region Pause

    public bool Pause_Key()
    {
        return Input.GetKey(pause);
    }

    public bool Pause_KeyUp()
    {
        return Input.GetKeyUp(pause);
    }

    public bool Pause_KeyDown()
    {
        return Input.GetKeyDown(pause);
    }

    #endregion

    /// <summary>
    /// True while any key or mouse button is held, not only the bound ones.
    /// </summary>
    public bool AnyKey()
    {
        return Input.anyKey;
    }
    #endregion

    //get key pressed
    public KeyCode GetPressedKey()
    {
        // Scans every KeyCode in enum order and returns the first one pressed, held or released
        // this frame, so with several keys down the lowest enum value wins; KeyCode.None means
        // nothing was found.
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
        {
            if (Input.GetKeyDown(key) || Input.GetKey(key) || Input.GetKeyUp(key))
            {
                return key;
            }
        }
        return KeyCode.None;
    }
    #endregion

    /// <summary>
    /// Order matters: allowed resolutions must exist before CheckSettings searches them, and
    /// settings must be loaded before they are checked.
    /// </summary>
    private void Awake()
    {
        instance = this;


        LoadAllowdResolutions();
        LoadSettings();
        CheckSettings();
    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable so a disabled or destroyed instance stops receiving
        // scene-load calls.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLevelFinishLoaded;
    }

    private void OnDisable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLevelFinishLoaded;
    }

    /// <summary>
    /// Reapplies sun shafts to the TenkokuModule of the newly loaded scene, since the setter only
    /// acts on a change.
    /// </summary>
    private void OnLevelFinishLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        UpdateSunshafts();
    }

    #region Save Settings

    /// <summary>
    /// Writes every group through PlayerPrefs using the same keys the Load methods read.
    /// </summary>
    public void SaveSettings()
    {
        SaveGamePlaySettings();
        SaveControlsSettings();
        SaveGraphicSettings();
        SaveSoundSettings();
    }

    public void SaveGamePlaySettings()
    {
        // Bools are stored as 1 or 0 ints, read back through the public properties.
        PlayerPrefs.SetInt("Settings/GamePlay/InvertLook", (invertlook) ? 1 : 0);
        PlayerPrefs.SetInt("Settings/GamePlay/InvertLookx", (invertlookx) ? 1 : 0);
        PlayerPrefs.SetInt("Settings/GamePlay/Sensitivity", sensitivity);
        PlayerPrefs.SetInt("Settings/GamePlay/AutoAim", (autoaim) ? 1 : 0);
        PlayerPrefs.SetInt("Settings/GamePlay/AutoJump", (autojump) ? 1 : 0);
        PlayerPrefs.SetInt("Settings/GamePlay/AllowHints", (allowHints) ? 1 : 0);
        PlayerPrefs.SetInt("Settings/GamePlay/CreativeFlySpeed", creativeFlySpeed);
    }
    
    public void SaveControlsSettings()
    {
        // KeyCodes are stored as their int values; LoadControlsSettings casts them back.
        PlayerPrefs.SetInt("Settings/Controls/MoveUpKey", (int)actualSettings.moveUp);
        PlayerPrefs.SetInt("Settings/Controls/MoveDownKey", (int)actualSettings.moveDown);
        PlayerPrefs.SetInt("Settings/Controls/MoveRightKey", (int)actualSettings.moveRight);
        PlayerPrefs.SetInt("Settings/Controls/MoveLeftKey", (int)actualSettings.moveLeft);
        PlayerPrefs.SetInt("Settings/Controls/CreateUseAutoAimKey", (int)actualSettings.createUseAutoAim);
        // The key text CestroyAttackKey is also the one LoadControlsSettings reads; changing it in
        // only one place would lose the saved binding.
        PlayerPrefs.SetInt("Settings/Controls/CestroyAttackKey", (int)actualSettings.destroyAttack);
        PlayerPrefs.SetInt("Settings/Controls/DetonateMinesKey", (int)actualSettings.detonateMines);
        PlayerPrefs.SetInt("Settings/Controls/DropItemFlyOnOfKey", (int)actualSettings.dropItemFlyOnOf);
        PlayerPrefs.SetInt("Settings/Controls/JumpFlyUpKey", (int)actualSettings.jumpFlyUp);
        PlayerPrefs.SetInt("Settings/Controls/JumpFlyDownKey", (int)actualSettings.jumpFlyDown);
        PlayerPrefs.SetInt("Settings/Controls/PreviousItemKey", (int)actualSettings.previousItem);
        PlayerPrefs.SetInt("Settings/Controls/NextItemKey", (int)actualSettings.nextItem);
        PlayerPrefs.SetInt("Settings/Controls/SwitchViewKey", (int)actualSettings.switchView);
        PlayerPrefs.SetInt("Settings/Controls/InventoryKey", (int)actualSettings.inventory);
        PlayerPrefs.SetInt("Settings/Controls/HelpKey", (int)actualSettings.help);
        PlayerPrefs.SetInt("Settings/Controls/SailForwardKey", (int)actualSettings.sailForward);
        PlayerPrefs.SetInt("Settings/Controls/SailBackwardGuiOnOffKey", (int)actualSettings.sailBackwardGuiOnOff);
        PlayerPrefs.SetInt("Settings/Controls/SailPaddleRightKey", (int)actualSettings.sailPaddleRight);
        PlayerPrefs.SetInt("Settings/Controls/SailPaddleLeftKey", (int)actualSettings.sailPaddleLeft);

    }

    public void SaveGraphicSettings()
    {
        PlayerPrefs.SetInt("Settings/Graphic/SunShafts", (Sunshafts) ? 1 : 0);
        PlayerPrefs.SetInt("Settings/Graphic/SmallCubes", (smallcubes) ? 1 : 0);
        PlayerPrefs.SetInt("Settings/Graphic/GuiOn", (GUIOn) ? 1 : 0);
        // Saves the stored width and height, which after CheckGraphicSettings are an allowed pair
        // unless the allowed list was empty.
        PlayerPrefs.SetInt("Settings/Graphic/ScreenWidth", screenWidth);
        PlayerPrefs.SetInt("Settings/Graphic/ScreenHeight", screenHeight);
        PlayerPrefs.SetInt("Settings/Graphic/Fullscreen", (fullscreen) ? 1 : 0);
        PlayerPrefs.SetInt("Settings/Graphic/TexturesQuality", texturesQuality);
        PlayerPrefs.SetInt("Settings/Graphic/AntiAliasing", antiAliasing);
        PlayerPrefs.SetInt("Settings/Graphic/ShadowResolution", shadowResolution);
        PlayerPrefs.SetInt("Settings/Graphic/ShadowDistance", shadowDistance);
        PlayerPrefs.SetInt("Settings/Graphic/WaterResolution", waterResolution);
        PlayerPrefs.SetInt("Settings/Graphic/WaterQuality", waterQuality);
        PlayerPrefs.SetInt("Settings/Graphic/SkyCloudQuality", skyCloudQuality);
        PlayerPrefs.SetInt("Settings/Graphic/SkyCloudDetail", skyCloudDetail);
        PlayerPrefs.SetInt("Settings/Graphic/SkyUseTemporalyAntialiasing", (skyUseTemporalyAntialiasing) ? 1 : 0);
        PlayerPrefs.SetInt("Settings/Graphic/AmbientOclusion", (ambientOclusion) ? 1 : 0);
        PlayerPrefs.SetInt("Settings/Graphic/Bloom", (bloom) ? 1 : 0);
        PlayerPrefs.SetInt("Settings/Graphic/Vignette", (vignette) ? 1 : 0);
        PlayerPrefs.SetInt("Settings/Graphic/Gamma", gamma);
    }

    public void SaveSoundSettings()
    {
        // Volumes are saved as floats, mute as a 1 or 0 int.
        PlayerPrefs.SetFloat("Settings/Sound/MusicSound", MusicSound);
        PlayerPrefs.SetFloat("Settings/Sound/SFXSound", SfxSound);
        PlayerPrefs.SetInt("Settings/Sound/Mute", (mute) ? 1 : 0);
    }

    #endregion

    #region Load Settings

    //srart load settings
    public void LoadAllowdResolutions()
    {
        // Walks Screen.resolutions from last to first, so allowedResolutions holds the matches in
        // the reverse of the order the platform reports them.
        Resolution[] res = Screen.resolutions;
        System.Collections.Generic.List<Resolution> ll = new System.Collections.Generic.List<Resolution>();

        for (int i = res.Length - 1; i > -1; i--)
        {
            // Keeps sizes of at least 640 x 480 whose aspect ratio passes IsAllowedAspectRatio and
            // drops exact duplicates found by List.Contains. Example: 1920 x 1080 and 1680 x 1050
            // pass, 1024 x 768 and 2560 x 1080 are rejected.
            if (res[i].width > 639 && res[i].height > 479 && !ll.Contains(res[i]) && IsAllowedAspectRatio(res[i].width, res[i].height))
            {
                ll.Add(res[i]);
            }
        }

        allowedResolutions = ll.ToArray();
        allowedResolutionsNames = new string[allowedResolutions.Length];

        for (int i = 0; i < allowedResolutions.Length; i++)
        {
           allowedResolutionsNames[i] = string.Format("{0} X {1}", allowedResolutions[i].width, allowedResolutions[i].height);
        }
    }

    public bool IsAllowedAspectRatio(int width, int height)
    {
        // Float division, so 1920 / 1080 gives 1.777 rather than 1; the open range 1.55..1.83
        // takes 16:9 and 16:10 but not 4:3 (1.333) or 21:9 (about 2.37).
        float aspectRatio = ((float)width / (float)height);

        // 16:9 recomended aspect ratio
        return (aspectRatio < 1.83f && aspectRatio > 1.55f);
    }

    /// <summary>
    /// Assigns through the properties, so every graphics and sound setter applies its side effect
    /// while loading.
    /// </summary>
    public void LoadSettings()
    {

        LoadGamePlaySettings();
        LoadControlsSettings();
        LoadGraphicSettings();
        LoadSoundSettings();

    }

    public void LoadGamePlaySettings()
    {
        // Any nonzero stored int reads as true; when the key is missing, the default bool is
        // turned into 1 or 0 as the fallback.
        invertlook = (PlayerPrefs.GetInt("Settings/GamePlay/InvertLook", (invertXDef) ? 1 : 0) == 0) ? false : true;
        invertlookx = (PlayerPrefs.GetInt("Settings/GamePlay/InvertLookx", (invertYDef) ? 1 : 0) == 0) ? false : true;
        // No range check: whatever int was saved is taken as is, and the setters above clamp or
        // map it where they need to.
        sensitivity = PlayerPrefs.GetInt("Settings/GamePlay/Sensitivity", (sensitivityDef));
        autoaim = (PlayerPrefs.GetInt("Settings/GamePlay/AutoAim", (autoAimDef) ? 1 : 0) == 0) ? false : true;
        autojump = (PlayerPrefs.GetInt("Settings/GamePlay/AutoJump", (autoJumpDef) ? 1 : 0) == 0) ? false : true;
        allowHints = (PlayerPrefs.GetInt("Settings/GamePlay/AllowHints", (allowHintsDef) ? 1 : 0) == 0) ? false : true;
        creativeFlySpeed = PlayerPrefs.GetInt("Settings/GamePlay/CreativeFlySpeed", (creativeFlySpeedDef));
    }

    public void LoadControlsSettings()
    {
        // Controls are written straight into actualSettings fields; a stored int is cast to
        // KeyCode without checking it names a real key.
        actualSettings.moveUp = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/MoveUpKey", (int)daffaultSettings.moveUp);
        actualSettings.moveDown = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/MoveDownKey", (int)daffaultSettings.moveDown);
        actualSettings.moveRight = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/MoveRightKey", (int)daffaultSettings.moveRight);
        actualSettings.moveLeft = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/MoveLeftKey", (int)daffaultSettings.moveLeft);
        actualSettings.createUseAutoAim = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/CreateUseAutoAimKey", (int)daffaultSettings.createUseAutoAim);
        actualSettings.destroyAttack = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/CestroyAttackKey", (int)daffaultSettings.destroyAttack);
        actualSettings.detonateMines = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/DetonateMinesKey", (int)daffaultSettings.detonateMines);
        actualSettings.dropItemFlyOnOf = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/DropItemFlyOnOfKey", (int)daffaultSettings.dropItemFlyOnOf);
        actualSettings.jumpFlyUp = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/JumpFlyUpKey", (int)daffaultSettings.jumpFlyUp);
        actualSettings.jumpFlyDown = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/JumpFlyDownKey", (int)daffaultSettings.jumpFlyDown);
        actualSettings.previousItem = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/PreviousItemKey", (int)daffaultSettings.previousItem);
        actualSettings.nextItem = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/NextItemKey", (int)daffaultSettings.nextItem);
        actualSettings.switchView = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/SwitchViewKey", (int)daffaultSettings.switchView);
        actualSettings.inventory = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/InventoryKey", (int)daffaultSettings.inventory);
        actualSettings.help = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/HelpKey", (int)daffaultSettings.help);
        actualSettings.sailForward = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/SailForwardKey", (int)daffaultSettings.sailForward);
        actualSettings.sailBackwardGuiOnOff = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/SailBackwardGuiOnOffKey", (int)daffaultSettings.sailBackwardGuiOnOff);
        actualSettings.sailPaddleRight = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/SailPaddleRightKey", (int)daffaultSettings.sailPaddleRight);
        actualSettings.sailPaddleLeft = (KeyCode)PlayerPrefs.GetInt("Settings/Controls/SailPaddleLeftKey", (int)daffaultSettings.sailPaddleLeft);
    }

    public void LoadGraphicSettings()
    {
        Sunshafts = (PlayerPrefs.GetInt("Settings/Graphic/SunShafts", (sunShaftsDef) ? 1 : 0) == 0) ? false : true;
        smallcubes = (PlayerPrefs.GetInt("Settings/Graphic/SmallCubes", (smallCubesDef) ? 1 : 0) == 0) ? false : true;
        GUIOn = (PlayerPrefs.GetInt("Settings/Graphic/GuiOn", (guiOnDef) ? 1 : 0) == 0) ? false : true;
        // Width and height are loaded but not applied here; CheckGraphicSettings or a later
        // UpdateResolution call sets the screen.
        screenWidth = PlayerPrefs.GetInt("Settings/Graphic/ScreenWidth", (screenWidthDef));
        screenHeight = PlayerPrefs.GetInt("Settings/Graphic/ScreenHeight", (screenHeightDef));
        fullscreen = (PlayerPrefs.GetInt("Settings/Graphic/Fullscreen", (fullscreenDef) ? 1 : 0) == 0) ? false : true;
        texturesQuality = PlayerPrefs.GetInt("Settings/Graphic/TexturesQuality", (texturesQualityDef));
        antiAliasing = PlayerPrefs.GetInt("Settings/Graphic/AntiAliasing", (antiAliasingDef));
        shadowResolution = PlayerPrefs.GetInt("Settings/Graphic/ShadowResolution", (shadowResolutionDef));
        shadowDistance = PlayerPrefs.GetInt("Settings/Graphic/ShadowDistance", (shadowDistanceDef));
        waterResolution = PlayerPrefs.GetInt("Settings/Graphic/WaterResolution", (waterResolutionDef));
        waterQuality = PlayerPrefs.GetInt("Settings/Graphic/WaterQuality", (waterQualityDef));
        skyCloudQuality = PlayerPrefs.GetInt("Settings/Graphic/SkyCloudQuality", (skyCloudQualityDef));
        skyCloudDetail = PlayerPrefs.GetInt("Settings/Graphic/SkyCloudDetail", (skyCloudDetailDef));
        skyUseTemporalyAntialiasing = (PlayerPrefs.GetInt("Settings/Graphic/SkyUseTemporalyAntialiasing", (skyUseTemporalyAntialiasingDef) ? 1 : 0) == 0) ? false : true;
        ambientOclusion = (PlayerPrefs.GetInt("Settings/Graphic/AmbientOclusion", (ambientOclusionDef) ? 1 : 0) == 0) ? false : true;
        bloom = (PlayerPrefs.GetInt("Settings/Graphic/Bloom", (bloomDef) ? 1 : 0) == 0) ? false : true;
        vignette = (PlayerPrefs.GetInt("Settings/Graphic/Vignette", (vignetteDef) ? 1 : 0) == 0) ? false : true;
        gamma = PlayerPrefs.GetInt("Settings/Graphic/Gamma", (gammaDef));
    }

    public void LoadSoundSettings()
    {
        // The volume setters raise the audio events only when the loaded value differs from the
        // one already held.
        MusicSound = PlayerPrefs.GetFloat("Settings/Sound/MusicSound", (musicDef));
        SfxSound = PlayerPrefs.GetFloat("Settings/Sound/SFXSound", (sfxDef));
        // The mute fallback is a fixed 0 (off) rather than a value from daffaultSettings.
        mute = (PlayerPrefs.GetInt("Settings/Sound/Mute", 0) == 0) ? false : true;
    }
    #endregion

    #region Check Settings

    /// <summary>
    /// Runs after loading to correct saved values that are invalid for this machine.
    /// </summary>
    public void CheckSettings()
    {
        CheckGamePlaySettings();
        CheckControlsSettings();
        CheckGraphicSettings();
        CheckSoundSettings();
    }

    public void CheckGamePlaySettings()
    {

    }

    public void CheckControlsSettings()
    {
     
    }

    public void CheckGraphicSettings()
    {
        int resolutionIndex;

        // If the saved size is not among the allowed resolutions, falls back to
        // allowedResolutions[0]; when the list is empty, the saved size is kept and nothing is
        // applied.
        if (!FindResolutionIndex(actualSettings.screenWidth, actualSettings.screenHeight, out resolutionIndex) && allowedResolutions.Length > 0)
        {
            screenWidth = allowedResolutions[0].width;
            screenHeight = allowedResolutions[0].height;

            // Applied at once, with the loaded fullscreen flag, because the width and height
            // setters alone do not change the screen.
            UpdateResolution();
        }

    }

    public void CheckSoundSettings()
    {

    }

    #endregion

    /// <summary>
    /// Linear search returning the first exact width and height match; index stays -1 on a miss,
    /// and a null allowedResolutions throws.
    /// </summary>
    public bool FindResolutionIndex(int width, int height, out int index)
    {
        index = -1;

        for (int i = 0; i < allowedResolutions.Length; i++)
        {
            if (width == allowedResolutions[i].width && height == allowedResolutions[i].height)
            {
                index = i;
                return true;
            }
        }

        return false;
    }

    #region Default All Settings
    /// <summary>
    /// Resets live values only; nothing is written to PlayerPrefs until SaveSettings runs.
    /// </summary>
    public void DefaultSettings()
    {
        DefaultGamePlaySettings();
        DefaultControlsSettings();
        DefaultGraphicSettings();
        DefaultSoundSettings();
    }

    public void DefaultGamePlaySettings()
    {
        invertlook = invertXDef;
        invertlookx = invertYDef;
        sensitivity = sensitivityDef;
        autoaim = autoAimDef;
        autojump = autoJumpDef;
        allowHints = allowHintsDef;
        creativeFlySpeed = creativeFlySpeedDef;
    }

    /// <summary>
    /// Copies bindings straight across without setters; they take effect on the next key query.
    /// </summary>
    public void DefaultControlsSettings()
    {
        actualSettings.moveUp = daffaultSettings.moveUp;
        actualSettings.moveDown = daffaultSettings.moveDown;
        actualSettings.moveRight = daffaultSettings.moveRight;
        actualSettings.moveLeft = daffaultSettings.moveLeft;
        actualSettings.createUseAutoAim = daffaultSettings.createUseAutoAim;
        actualSettings.destroyAttack = daffaultSettings.destroyAttack;
        actualSettings.detonateMines = daffaultSettings.detonateMines;
        actualSettings.dropItemFlyOnOf = daffaultSettings.dropItemFlyOnOf;
        actualSettings.jumpFlyUp = daffaultSettings.jumpFlyUp;
        actualSettings.jumpFlyDown = daffaultSettings.jumpFlyDown;
        actualSettings.previousItem = daffaultSettings.previousItem;
        actualSettings.nextItem = daffaultSettings.nextItem;
        actualSettings.switchView = daffaultSettings.switchView;
        actualSettings.inventory = daffaultSettings.inventory;
        actualSettings.help = daffaultSettings.help;
        actualSettings.sailForward = daffaultSettings.sailForward;
        actualSettings.sailBackwardGuiOnOff = daffaultSettings.sailBackwardGuiOnOff;
        actualSettings.sailPaddleRight = daffaultSettings.sailPaddleRight;
        actualSettings.sailPaddleLeft = daffaultSettings.sailPaddleLeft;
    }

    /// <summary>
    /// Screen width, height and fullscreen are not part of the reset and keep their current values.
    /// </summary>
    public void DefaultGraphicSettings()
    {
        Sunshafts = sunShaftsDef;
        smallcubes = smallCubesDef;
        GUIOn = guiOnDef;
        texturesQuality = texturesQualityDef;
        antiAliasing = antiAliasingDef;
        shadowResolution = shadowResolutionDef;
        shadowDistance = shadowDistanceDef;
        waterResolution = waterResolutionDef;
        waterQuality = waterQualityDef;
        skyCloudQuality = skyCloudQualityDef;
        skyCloudDetail = skyCloudDetailDef;
        skyUseTemporalyAntialiasing = skyUseTemporalyAntialiasingDef;
        ambientOclusion = ambientOclusionDef;
        bloom = bloomDef;
        vignette = vignetteDef;
        gamma = gammaDef;
    }

    /// <summary>
    /// Mute is not part of the reset and keeps its current value.
    /// </summary>
    public void DefaultSoundSettings()
    {
        MusicSound = musicDef;
        SfxSound = sfxDef;
    }

    #endregion

    #region Update Settings

    private void UpdateSunshafts()
    {
        // Searches the scene for a TenkokuModule on each call rather than using the tenkokuModule
        // field, and logs when none exists, leaving the setting stored but unapplied.
        TenkokuModule tm = (TenkokuModule)FindObjectOfType(typeof(TenkokuModule));
        if (tm != null)
            tm.useSunRays = Sunshafts;
        else
            Debug.Log("NO Sunshafets");
    }

    #endregion

    /// <summary>
    /// Hold-to-repeat pacing, called once per frame while a step key is held: the first call
    /// returns true, then calls return false until about 0.3 s have passed, then true about every
    /// 0.15 s. Example at 60 fps: true on frame 1, false for about the next 27 frames, then true,
    /// then roughly every tenth frame.
    /// </summary>
    private bool CaneMoveCursor()
    {
        holdCursorMove = true;

        if (initCursorMoveTime < 0)
        {
            if (cursorMoveTime < 0)
            {
                cursorMoveTime = 0.15f;
                return (true);
            }
            else
            {
                // With the game paused, deltaTime gives no useful step, so a fixed 0.017 s per
                // call is subtracted, about one 60 fps frame.
                cursorMoveTime -= (Time.timeScale == 0) ? 0.017f : Time.deltaTime;
            }

            return (false);
        }
        else
        {
            // Equal to 0.3f only when untouched since the last reset, which marks the first frame
            // of a new hold; that frame steps immediately.
            if (initCursorMoveTime == 0.3f)
            {
                initCursorMoveTime -= (Time.timeScale == 0) ? 0.017f : Time.deltaTime;
                return (true);
            }
            else
            {
                initCursorMoveTime -= (Time.timeScale == 0) ? 0.017f : Time.deltaTime;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Restarts both timers when no CaneMoveCursor call happened since the previous Update, so
    /// releasing the key and pressing again steps at once; the flag is cleared on each run so the
    /// next frame's hold is detected afresh.
    /// </summary>
    private void ResetMoveCursor()
    {
        if (!holdCursorMove)
        {
            initCursorMoveTime = 0.3f;
            cursorMoveTime = 0.15f;
        }
        holdCursorMove = false;
    }
    /// <summary>
    /// Runs the reset check once per frame; together with the hold flag this detects when step keys
    /// are released.
    /// </summary>
    private void Update()
    {
        ResetMoveCursor();
    }
}
