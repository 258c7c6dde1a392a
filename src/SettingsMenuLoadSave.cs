/*
 * Keeps the settings menu's widgets and the shared Options1 settings object in step, using a
 * snapshot held in the private *Temp fields. Start fills the resolution dropdown, copies
 * Options1's current values into the snapshot, then pushes the snapshot into the widgets. Later
 * calls do one of three things: commit widget values to Options1 (UpdateSettings), roll Options1
 * back to the snapshot (UpdatePreviousSettings), or write defaults or a graphics preset into both
 * Options1 and the widgets at once. The IsNotSaved checks compare the snapshot with Options1, and
 * the IsNotDeffault checks compare Options1 with its default fields, so neither family reads the
 * widgets. Each operation is split into gameplay, controls, graphics and sound methods, which the
 * top-level method calls in that order.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ionic.Zlib;

/// <summary>
/// Every method dereferences the Inspector-assigned widget fields and Options1.instance without
/// null checks. The component therefore needs all widgets assigned and Options1.instance already
/// set before its Start runs.
/// </summary>
public class SettingsMenuLoadSave : MonoBehaviour
{
    /// <summary>
    /// Each gameplay widget is paired with a *Temp field and an Options1 member. That pairing is
    /// written out by hand in every load, compare, default and commit method, so a new option has
    /// to be added to each of them.
    /// </summary>
    [Header("Game PLay Settings")]
    public SettingsCheckBox invertX;
    public SettingsCheckBox invertY;
    public SettingsSlider lookSpeed;
    public SettingsCheckBox autoAim;
    public SettingsCheckBox autoJump;
    public SettingsCheckBox allowHints;
    public SettingsSlider creativeFlySpeed;

    /// <summary>
    /// Key-binding widgets hold KeyCode values that map onto Options1.instance.actualSettings.
    /// Several member names differ from the widget names: createUse maps to createUseAutoAim,
    /// dropFlyOnOFf to dropItemFlyOnOf, sailBackward to sailBackwardGuiOnOff, and sailRight and
    /// sailLeft to sailPaddleRight and sailPaddleLeft.
    /// </summary>
    [Header("Control Settings")]
    public SettingsKeyBox moveUp;
    public SettingsKeyBox moveDown;
    public SettingsKeyBox moveRight ;
    public SettingsKeyBox moveLeft;
    public SettingsKeyBox createUse;
    public SettingsKeyBox destroyAttack;
    public SettingsKeyBox detonateMines;
    public SettingsKeyBox dropFlyOnOFf;
    public SettingsKeyBox jumpFlyUp;
    public SettingsKeyBox jumpFlyDown;
    public SettingsKeyBox previousItem;
    public SettingsKeyBox nextItem;
    public SettingsKeyBox switchView;
    public SettingsKeyBox inventory;
    public SettingsKeyBox help;
    public SettingsKeyBox sailForward;
    public SettingsKeyBox sailBackward;
    public SettingsKeyBox sailRight;
    public SettingsKeyBox sailLeft;

    /// <summary>
    /// Of the graphics values, only the resolution's width and height and fullscreen can trigger
    /// Options1.UpdateResolution. The commit and restore methods do that only when one of the three
    /// actually differs.
    /// </summary>
    [Header("Graphic Settings")]
    public SettingsCheckBox sunShafts;
    public SettingsCheckBox smallCubes;
    public SettingsCheckBox guiOn;
    /// <summary>
    /// Holds a dropdown index, not a size. UpdateGraphicSettings turns the index into width and
    /// height through allowedResolutions, and LoadGraphicSettingsInUI turns the snapshot's width
    /// and height back into an index through FindResolutionIndex.
    /// </summary>
    public SettingsDropdownItem resolution;
    public SettingsCheckBox fullscreen;
    public SettingsDropdownItem texturesQuality;
    public SettingsDropdownItem antiAliasing;
    public SettingsDropdownItem shadowResolution;
    public SettingsDropdownItem shadowDistance;
    public SettingsDropdownItem waterResolution;
    public SettingsDropdownItem waterQuality;
    /// <summary>
    /// The sky sliders, like lookSpeed, creativeFlySpeed and gamma, are committed to Options1
    /// through an (int) cast in UpdateGraphicSettings.
    /// </summary>
    public SettingsSlider skyCloudQuality;
    public SettingsSlider skyCloudDetail;
    public SettingsCheckBox skyUseTemporalyAntialiasing;
    public SettingsCheckBox ambientOclusion;
    public SettingsCheckBox bloom;
    public SettingsCheckBox vignette;
    public SettingsSlider gamma;   


    /// <summary>
    /// The music and sfx sliders work in whole percent, while Options1 stores volume as a fraction.
    /// Loading multiplies by 100 and rounds up; committing divides by 100.
    /// </summary>
    [Header("Sound Settings")]
    public SettingsSlider music;
    public SettingsSlider sfx;
    public SettingsCheckBox mute;

    // temp values
    private bool invertXTemp;
    private bool invertYTemp;
    private int lookSpeedTemp;
    private bool autoAimTemp;
    private bool autoJumpTemp;
    private bool allowHintsTemp;
    private int creativeFlySpeedTemp;

    private int viewDistanceTemp;

    private bool sunShaftsTemp;
    private bool waterFXTemp;
    private bool smallCubesTemp;
    private bool guiOnTemp;
    /// <summary>
    /// Resolution is snapshotted as pixel width and height rather than as a dropdown index.
    /// UpdatePreviousGraphicSettings can therefore restore a size even when it has no entry in the
    /// dropdown list.
    /// </summary>
    private int screenWidthTemp;
    private int screenHeightTemp;
    private bool fullscreenTemp;
    private int texturesQualityTemp;
    private int antiAliasingTemp;
    private int shadowResolutionTemp;
    private int shadowDistanceTemp;
    private int waterResolutionTemp;
    private int waterQualityTemp;
    private int skyCloudQualityTemp;
    private int skyCloudDetailTemp;
    private bool skyUseTemporalyAntialiasingTemp;
    
    private bool ambientOclusionTemp;
    private bool bloomTemp;
    private bool vignetteTemp;
    private int gammaTemp;

    /// <summary>
    /// These keep Options1's fractional volumes exactly as read, not the percent values shown in
    /// the widgets. That is why IsNotSavedSoundSettings and UpdatePreviousSoundSettings can use
    /// them without any conversion.
    /// </summary>
    private float musicTemp;
    private float sfxTemp;
    private bool muteTemp;

    /// <summary>
    /// Key snapshot, filled by LoadControlsSettingsTemp. IsNotSavedCotrolsSettings compares it with
    /// actualSettings, and UpdatePreviousControlsSettings copies it back there.
    /// </summary>
    private KeyCode moveUpTemp;
    private KeyCode moveDownTemp;
    private KeyCode moveRightTemp;
    private KeyCode moveLeftTemp;
    private KeyCode createUseTemp;
    private KeyCode destroyAttackTemp;
    private KeyCode detonateMinesTemp;
    private KeyCode dropFlyOnOFfTemp;
    private KeyCode jumpFlyUpTemp;
    private KeyCode jumpFlyDownTemp;
    private KeyCode previousItemTemp;
    private KeyCode nextItemTemp;
    private KeyCode switchViewTemp;
    private KeyCode inventoryTemp;
    private KeyCode helpTemp;
    private KeyCode sailForwardTemp;
    private KeyCode sailBackwardTemp;
    private KeyCode sailRightTemp;
    private KeyCode sailLeftTemp;

    /// <summary>
    /// Assigned only in Start, so it stays null until some instance has started. If several
    /// instances start, the last one to run Start is the one stored.
    /// </summary>
    public static SettingsMenuLoadSave instance;

    /// <summary>
    /// The order matters. The dropdown must have its entries before an index is chosen for it, and
    /// the snapshot must be filled before LoadSettingsInUI copies it into the widgets; reversing
    /// the last two would show the fields' default values.
    /// </summary>
    void Start()
    {
        instance = this;

        UpdateItemsData();
        LoadTempValues();
        LoadSettingsInUI();   
    }

    protected void UpdateItemsData()
    {
        // The index picked later in this dropdown is used directly on
        // Options1.instance.allowedResolutions. The name list passed here therefore has to be in
        // the same order as that array, or the chosen entry and the applied size will disagree.
        resolution.UpdateDropDownData(Options1.instance.allowedResolutionsNames);
    }

    /// <summary>
    /// The || operator stops at the first group that reports a difference. For example, a changed
    /// invertlook returns true without evaluating any control, graphics or sound comparison.
    /// </summary>
    public bool IsNotSavedSettings()
    {
        return IsNotSavedGamePlaySettings() || IsNotSavedCotrolsSettings() || IsNotSavedGraphicSettings() || IsNotSavedSoundSettings();
    }

    /// <summary>
    /// Compares the snapshot with live Options1, not with the widgets. A widget edit only counts
    /// once UpdateGamePlaySettings or a defaults load has written it into Options1. Throughout the
    /// class, invertX pairs with invertlook and invertY with invertlookx.
    /// </summary>
    public bool IsNotSavedGamePlaySettings()
    {
        return invertXTemp != Options1.instance.invertlook
            || invertYTemp != Options1.instance.invertlookx
            || lookSpeedTemp != Options1.instance.sensitivity
            || autoAimTemp != Options1.instance.autoaim
            || autoJumpTemp != Options1.instance.autojump
            || allowHintsTemp != Options1.instance.allowHints
            || creativeFlySpeedTemp != Options1.instance.creativeFlySpeed
            ;
    }

    /// <summary>
    /// Compares every key in the snapshot with actualSettings. A rebinding shows up here only after
    /// UpdateControlsSettings or LoadDeffaultControlsSettingsInUI has copied it into
    /// actualSettings.
    /// </summary>
    public bool IsNotSavedCotrolsSettings()
    {
        return moveUpTemp != Options1.instance.actualSettings.moveUp
            || moveDownTemp != Options1.instance.actualSettings.moveDown
            || moveRightTemp != Options1.instance.actualSettings.moveRight
            || moveLeftTemp != Options1.instance.actualSettings.moveLeft
            || createUseTemp != Options1.instance.actualSettings.createUseAutoAim
            || destroyAttackTemp != Options1.instance.actualSettings.destroyAttack
            || detonateMinesTemp != Options1.instance.actualSettings.detonateMines
            || dropFlyOnOFfTemp != Options1.instance.actualSettings.dropItemFlyOnOf
            || jumpFlyUpTemp != Options1.instance.actualSettings.jumpFlyUp
            || jumpFlyDownTemp != Options1.instance.actualSettings.jumpFlyDown
            || previousItemTemp != Options1.instance.actualSettings.previousItem
            || nextItemTemp != Options1.instance.actualSettings.nextItem
            || switchViewTemp != Options1.instance.actualSettings.switchView
            || inventoryTemp != Options1.instance.actualSettings.inventory
            || helpTemp != Options1.instance.actualSettings.help
            || sailForwardTemp != Options1.instance.actualSettings.sailForward
            || sailBackwardTemp != Options1.instance.actualSettings.sailBackwardGuiOnOff
            || sailRightTemp != Options1.instance.actualSettings.sailPaddleRight
            || sailLeftTemp != Options1.instance.actualSettings.sailPaddleLeft
            ;
    }

    /// <summary>
    /// Unlike IsNotDeffaultIGraphicSettingsInUI, this check includes screen width, screen height
    /// and fullscreen. A committed resolution change therefore counts as unsaved until the snapshot
    /// is retaken.
    /// </summary>
    public bool IsNotSavedGraphicSettings()
    {
        return sunShaftsTemp != Options1.instance.Sunshafts
            || smallCubesTemp != Options1.instance.smallcubes
            || guiOnTemp != Options1.instance.GUIOn
            || screenWidthTemp != Options1.instance.screenWidth
            || screenHeightTemp != Options1.instance.screenHeight
            || fullscreenTemp != Options1.instance.fullscreen
            || texturesQualityTemp != Options1.instance.texturesQuality
            || antiAliasingTemp != Options1.instance.antiAliasing
            || shadowResolutionTemp != Options1.instance.shadowResolution
            || shadowDistanceTemp != Options1.instance.shadowDistance
            || waterResolutionTemp != Options1.instance.waterResolution
            || waterQualityTemp != Options1.instance.waterQuality
            || skyCloudQualityTemp != Options1.instance.skyCloudQuality
            || skyCloudDetailTemp != Options1.instance.skyCloudDetail
            || skyUseTemporalyAntialiasingTemp != Options1.instance.skyUseTemporalyAntialiasing
            || ambientOclusionTemp != Options1.instance.ambientOclusion
            || bloomTemp != Options1.instance.bloom
            || vignetteTemp != Options1.instance.vignette
            || gammaTemp != Options1.instance.gamma
            ;
    }

    /// <summary>
    /// Volumes are compared with exact float equality. Suppose the snapshot holds 0.755: the slider
    /// shows 76, UpdateSoundSettings commits 0.76, and this check returns true even though the
    /// slider was never moved.
    /// </summary>
    public bool IsNotSavedSoundSettings()
    {
        return musicTemp != Options1.instance.MusicSound
            || sfxTemp != Options1.instance.SfxSound
            || muteTemp != Options1.instance.mute
            ;
    }

    /// <summary>
    /// Takes the snapshot by copying current Options1 values into the *Temp fields. Calling it
    /// after a commit makes every IsNotSaved check return false again, and it sets the state that
    /// UpdatePreviousSettings rolls back to.
    /// </summary>
    public void LoadTempValues()
    {
        LoadGamePlaySettingsTemp();
        LoadControlsSettingsTemp();
        LoadGraphicSettingsTemp();
        LoadSoundSettingsTemp();
    }

    /// <summary>
    /// Copies the gameplay options straight from Options1. lookSpeedTemp and creativeFlySpeedTemp
    /// take Options1's int values as they are.
    /// </summary>
    public void LoadGamePlaySettingsTemp()
    {
        invertXTemp = Options1.instance.invertlook;
        invertYTemp = Options1.instance.invertlookx;
        lookSpeedTemp = Options1.instance.sensitivity;
        autoAimTemp = Options1.instance.autoaim;
        autoJumpTemp = Options1.instance.autojump;
        allowHintsTemp = Options1.instance.allowHints;
        creativeFlySpeedTemp = Options1.instance.creativeFlySpeed;
    }

    /// <summary>
    /// Reads every binding from actualSettings, not from daffaultSettings. The snapshot therefore
    /// reflects the keys currently in use, including any defaults already applied.
    /// </summary>
    public void LoadControlsSettingsTemp()
    {
        moveUpTemp = Options1.instance.actualSettings.moveUp;
        moveDownTemp = Options1.instance.actualSettings.moveDown;
        moveRightTemp = Options1.instance.actualSettings.moveRight;
        moveLeftTemp = Options1.instance.actualSettings.moveLeft;
        createUseTemp = Options1.instance.actualSettings.createUseAutoAim;
        destroyAttackTemp = Options1.instance.actualSettings.destroyAttack;
        detonateMinesTemp = Options1.instance.actualSettings.detonateMines;
        dropFlyOnOFfTemp = Options1.instance.actualSettings.dropItemFlyOnOf;
        jumpFlyUpTemp = Options1.instance.actualSettings.jumpFlyUp;
        jumpFlyDownTemp = Options1.instance.actualSettings.jumpFlyDown;
        previousItemTemp = Options1.instance.actualSettings.previousItem;
        nextItemTemp = Options1.instance.actualSettings.nextItem;
        switchViewTemp = Options1.instance.actualSettings.switchView;
        inventoryTemp = Options1.instance.actualSettings.inventory;
        helpTemp = Options1.instance.actualSettings.help;
        sailForwardTemp = Options1.instance.actualSettings.sailForward;
        sailBackwardTemp = Options1.instance.actualSettings.sailBackwardGuiOnOff;
        sailRightTemp = Options1.instance.actualSettings.sailPaddleRight;
        sailLeftTemp = Options1.instance.actualSettings.sailPaddleLeft;
    }

    /// <summary>
    /// Reads width, height and fullscreen as stored in Options1, which is the same state that
    /// UpdateGraphicSettings compares against before calling UpdateResolution.
    /// </summary>
    public void LoadGraphicSettingsTemp()
    {
        sunShaftsTemp = Options1.instance.Sunshafts;
        smallCubesTemp = Options1.instance.smallcubes;
        guiOnTemp = Options1.instance.GUIOn;
        screenWidthTemp = Options1.instance.screenWidth;
        screenHeightTemp = Options1.instance.screenHeight;
        fullscreenTemp = Options1.instance.fullscreen;
        texturesQualityTemp = Options1.instance.texturesQuality;
        antiAliasingTemp = Options1.instance.antiAliasing;
        shadowResolutionTemp = Options1.instance.shadowResolution;
        shadowDistanceTemp = Options1.instance.shadowDistance;
        waterResolutionTemp = Options1.instance.waterResolution;
        waterQualityTemp = Options1.instance.waterQuality;
        skyCloudQualityTemp = Options1.instance.skyCloudQuality;
        skyCloudDetailTemp = Options1.instance.skyCloudDetail;
        skyUseTemporalyAntialiasingTemp = Options1.instance.skyUseTemporalyAntialiasing;
        
        ambientOclusionTemp = Options1.instance.ambientOclusion;
        bloomTemp = Options1.instance.bloom;
        vignetteTemp = Options1.instance.vignette;
        gammaTemp = Options1.instance.gamma;
    }

    /// <summary>
    /// Copies the volumes unscaled; the conversion to percent happens only when they are pushed
    /// into the sliders.
    /// </summary>
    public void LoadSoundSettingsTemp()
    {
        musicTemp = Options1.instance.MusicSound;
        sfxTemp = Options1.instance.SfxSound;
        muteTemp = Options1.instance.mute;
    }

    /// <summary>
    /// Pushes the snapshot, not live Options1, into the widgets, so it only shows current settings
    /// right after LoadTempValues. Called on its own, it discards widget edits back to the last
    /// snapshot without changing Options1.
    /// </summary>
    public void LoadSettingsInUI()
    {
        LoadGamePlaySettingsInUI();
        LoadControlsSettingsInUI();
        LoadGraphicSettingsInUI();
        LoadSoundSettingsInUI();
    }

    /// <summary>
    /// Copies the gameplay snapshot into the widgets with each control's change event detached
    /// during the assignment, then refreshes every gameplay menu item.
    /// </summary>
    public void LoadGamePlaySettingsInUI()
    {
        // One empty event of each kind is created per call and lent to each control in turn.
        // Sharing it is harmless because every control gets its own event back straight after its
        // value is set.
        Toggle.ToggleEvent toogleEvent; 
        Toggle.ToggleEvent save_toogleEvent = new Toggle.ToggleEvent();
        Slider.SliderEvent slideEvent; 
        Slider.SliderEvent save_slideEvent = new Slider.SliderEvent();
        Dropdown.DropdownEvent dropDownEvent;
        Dropdown.DropdownEvent save_dropDownEvent = new Dropdown.DropdownEvent();

        // Detach, set, reattach: the control's own event object, with its listeners, is parked in
        // a local while tempValue is assigned, so none of those listeners is invoked by the
        // assignment. The same object is put back afterwards, so listeners wired in the Inspector
        // or added by code are kept.
        toogleEvent = invertX.toggle.onValueChanged;
        invertX.toggle.onValueChanged = save_toogleEvent;
        invertX.tempValue = invertXTemp;
        invertX.toggle.onValueChanged = toogleEvent;

        toogleEvent = invertY.toggle.onValueChanged;
        invertY.toggle.onValueChanged = save_toogleEvent;
        invertY.tempValue = invertYTemp;
        invertY.toggle.onValueChanged = toogleEvent;

        // Slider variant of the same swap. UpdateText runs after the value is set and before the
        // event is reattached, so it works with the new value.
        slideEvent = lookSpeed.slider.onValueChanged;
        lookSpeed.slider.onValueChanged = save_slideEvent;
        lookSpeed.tempValue = lookSpeedTemp;
        lookSpeed.UpdateText();
        lookSpeed.slider.onValueChanged = slideEvent;

        toogleEvent = autoAim.toggle.onValueChanged;
        autoAim.toggle.onValueChanged = save_toogleEvent;
        autoAim.tempValue = autoAimTemp;
        autoAim.toggle.onValueChanged = toogleEvent;

        toogleEvent = autoJump.toggle.onValueChanged;
        autoJump.toggle.onValueChanged = save_toogleEvent;
        autoJump.tempValue = autoJumpTemp;
        autoJump.toggle.onValueChanged = toogleEvent;

        toogleEvent = allowHints.toggle.onValueChanged;
        allowHints.toggle.onValueChanged = save_toogleEvent;
        allowHints.tempValue = allowHintsTemp;
        allowHints.toggle.onValueChanged = toogleEvent;

        slideEvent = creativeFlySpeed.slider.onValueChanged;
        creativeFlySpeed.slider.onValueChanged = save_slideEvent;
        creativeFlySpeed.tempValue = creativeFlySpeedTemp;
        creativeFlySpeed.UpdateText();
        creativeFlySpeed.slider.onValueChanged = slideEvent;

        // updateMenuItem

        invertX.UpdateMenuItem();
        invertY.UpdateMenuItem();
        lookSpeed.UpdateMenuItem();
        autoAim.UpdateMenuItem();
        autoJump.UpdateMenuItem();
        allowHints.UpdateMenuItem();
        creativeFlySpeed.UpdateMenuItem();
     }

    /// <summary>
    /// Key boxes are assigned directly with no event swap, and no UpdateMenuItem call follows for
    /// them in this method.
    /// </summary>
    public void LoadControlsSettingsInUI()
    {
        moveUp.tempValue = moveUpTemp;
        moveDown.tempValue = moveDownTemp;
        moveRight.tempValue = moveRightTemp;
        moveLeft.tempValue = moveLeftTemp;
        createUse.tempValue = createUseTemp;
        destroyAttack.tempValue = destroyAttackTemp;
        detonateMines.tempValue = detonateMinesTemp;
        dropFlyOnOFf.tempValue = dropFlyOnOFfTemp;
        jumpFlyUp.tempValue = jumpFlyUpTemp;
        jumpFlyDown.tempValue = jumpFlyDownTemp;
        previousItem.tempValue = previousItemTemp;
        nextItem.tempValue = nextItemTemp;
        switchView.tempValue = switchViewTemp;
        inventory.tempValue = inventoryTemp;
        help.tempValue = helpTemp;
        sailForward.tempValue = sailForwardTemp;
        sailBackward.tempValue = sailBackwardTemp;
        sailRight.tempValue = sailRightTemp;
        sailLeft.tempValue = sailLeftTemp;
    }

    /// <summary>
    /// Same detach-set-reattach pattern as the gameplay method, plus a lookup that converts the
    /// snapshot's screen size into a dropdown index.
    /// </summary>
    public void LoadGraphicSettingsInUI()
    {

        Toggle.ToggleEvent toogleEvent; 
        Toggle.ToggleEvent save_toogleEvent = new Toggle.ToggleEvent();
        Slider.SliderEvent slideEvent; 
        Slider.SliderEvent save_slideEvent = new Slider.SliderEvent();
        Dropdown.DropdownEvent dropDownEvent;
        Dropdown.DropdownEvent save_dropDownEvent = new Dropdown.DropdownEvent();

        toogleEvent = sunShafts.toggle.onValueChanged;
        sunShafts.toggle.onValueChanged = save_toogleEvent;
        sunShafts.tempValue = sunShaftsTemp;
        sunShafts.toggle.onValueChanged = toogleEvent;

        toogleEvent = smallCubes.toggle.onValueChanged;
        smallCubes.toggle.onValueChanged = save_toogleEvent;
        smallCubes.tempValue = smallCubesTemp;
        smallCubes.toggle.onValueChanged = toogleEvent;

        toogleEvent = guiOn.toggle.onValueChanged;
        guiOn.toggle.onValueChanged = save_toogleEvent;
        guiOn.tempValue = guiOnTemp;
        guiOn.toggle.onValueChanged = toogleEvent;

        // FindResolutionIndex converts the snapshot's width and height into an index in the
        // resolution list. When it returns false, the dropdown keeps whatever index it already
        // had, and a later UpdateGraphicSettings would commit the size at that index.
        int resolutionIndex;
        if (Options1.instance.FindResolutionIndex(screenWidthTemp, screenHeightTemp, out resolutionIndex))
        {
            dropDownEvent = resolution.dropDown.onValueChanged;
            resolution.dropDown.onValueChanged = save_dropDownEvent;
            resolution.tempValue = resolutionIndex;
            resolution.dropDown.onValueChanged = dropDownEvent;
        }

        // Fullscreen is set independently of the resolution lookup, so it is updated even when the
        // size was not found.
        toogleEvent = fullscreen.toggle.onValueChanged;
        fullscreen.toggle.onValueChanged = save_toogleEvent;
        fullscreen.tempValue = fullscreenTemp;
        fullscreen.toggle.onValueChanged = toogleEvent;

        dropDownEvent = texturesQuality.dropDown.onValueChanged;
        texturesQuality.dropDown.onValueChanged = save_dropDownEvent;
        texturesQuality.tempValue =  texturesQualityTemp;
        texturesQuality.dropDown.onValueChanged = dropDownEvent;

        dropDownEvent = antiAliasing.dropDown.onValueChanged;
        antiAliasing.dropDown.onValueChanged = save_dropDownEvent;
        antiAliasing.tempValue = antiAliasingTemp;
        antiAliasing.dropDown.onValueChanged = dropDownEvent;

        dropDownEvent = shadowResolution.dropDown.onValueChanged;
        shadowResolution.dropDown.onValueChanged = save_dropDownEvent;
        shadowResolution.tempValue = shadowResolutionTemp;
        shadowResolution.dropDown.onValueChanged = dropDownEvent;

        dropDownEvent = shadowDistance.dropDown.onValueChanged;
        shadowDistance.dropDown.onValueChanged = save_dropDownEvent;
        shadowDistance.tempValue = shadowDistanceTemp;
        shadowDistance.dropDown.onValueChanged = dropDownEvent;

        dropDownEvent = waterResolution.dropDown.onValueChanged;
        waterResolution.dropDown.onValueChanged = save_dropDownEvent;
        waterResolution.tempValue = waterResolutionTemp;
        waterResolution.dropDown.onValueChanged = dropDownEvent;

        dropDownEvent = waterQuality.dropDown.onValueChanged;
        waterQuality.dropDown.onValueChanged = save_dropDownEvent;
        waterQuality.tempValue = waterQualityTemp;
        waterQuality.dropDown.onValueChanged = dropDownEvent;

        // The int snapshot values go straight into the sliders, and UpdateText runs before the
        // event is reattached.
        slideEvent = skyCloudQuality.slider.onValueChanged;
        skyCloudQuality.slider.onValueChanged = save_slideEvent;
        skyCloudQuality.tempValue = skyCloudQualityTemp;
        skyCloudQuality.UpdateText();
        skyCloudQuality.slider.onValueChanged = slideEvent;

        slideEvent = skyCloudDetail.slider.onValueChanged;
        skyCloudDetail.slider.onValueChanged = save_slideEvent;
        skyCloudDetail.tempValue = skyCloudDetailTemp;
        skyCloudDetail.UpdateText();
        skyCloudDetail.slider.onValueChanged = slideEvent;

        toogleEvent = skyUseTemporalyAntialiasing.toggle.onValueChanged;
        skyUseTemporalyAntialiasing.toggle.onValueChanged = save_toogleEvent;
        skyUseTemporalyAntialiasing.tempValue = skyUseTemporalyAntialiasingTemp;
        skyUseTemporalyAntialiasing.toggle.onValueChanged = toogleEvent;

        toogleEvent = ambientOclusion.toggle.onValueChanged;
        ambientOclusion.toggle.onValueChanged = save_toogleEvent;
        ambientOclusion.tempValue = ambientOclusionTemp;
        ambientOclusion.toggle.onValueChanged = toogleEvent;

        toogleEvent = bloom.toggle.onValueChanged;
        bloom.toggle.onValueChanged = save_toogleEvent;
        bloom.tempValue = bloomTemp;
        bloom.toggle.onValueChanged = toogleEvent;

        toogleEvent = vignette.toggle.onValueChanged;
        vignette.toggle.onValueChanged = save_toogleEvent;
        vignette.tempValue = vignetteTemp;
        vignette.toggle.onValueChanged = toogleEvent;

        slideEvent = gamma.slider.onValueChanged;
        gamma.slider.onValueChanged = save_slideEvent;
        gamma.tempValue = gammaTemp;
        gamma.UpdateText();
        gamma.slider.onValueChanged = slideEvent;
        // Menu items are refreshed only after every value is in place and the real events are
        // attached again. The music and sfx items are refreshed here too; inside LoadSettingsInUI
        // this happens before LoadSoundSettingsInUI assigns their values.
        sunShafts.UpdateMenuItem();
        smallCubes.UpdateMenuItem();
        guiOn.UpdateMenuItem();
        music.UpdateMenuItem();
        sfx.UpdateMenuItem();
        resolution.UpdateMenuItem();
        fullscreen.UpdateMenuItem();
        texturesQuality.UpdateMenuItem();
        antiAliasing.UpdateMenuItem();
        shadowResolution.UpdateMenuItem();
        shadowDistance.UpdateMenuItem();
        waterResolution.UpdateMenuItem();
        waterQuality.UpdateMenuItem();
        skyCloudQuality.UpdateMenuItem();
        skyCloudDetail.UpdateMenuItem(); 
        skyUseTemporalyAntialiasing.UpdateMenuItem();
            
        ambientOclusion.UpdateMenuItem();
        bloom.UpdateMenuItem();
        vignette.UpdateMenuItem();
        gamma.UpdateMenuItem();
    }

    /// <summary>
    /// Converts the fractional volumes to whole percent, rounding up. For example, 0.755 gives 75.5
    /// and CeilToInt gives 76, while 0.5 gives exactly 50. This method makes no UpdateMenuItem
    /// calls for music, sfx or mute.
    /// </summary>
    public void LoadSoundSettingsInUI()
    {
        Toggle.ToggleEvent toogleEvent; 
        Toggle.ToggleEvent save_toogleEvent = new Toggle.ToggleEvent();
        Slider.SliderEvent slideEvent; 
        Slider.SliderEvent save_slideEvent = new Slider.SliderEvent();
        Dropdown.DropdownEvent dropDownEvent;
        Dropdown.DropdownEvent save_dropDownEvent = new Dropdown.DropdownEvent();

        slideEvent = music.slider.onValueChanged;
        music.slider.onValueChanged = save_slideEvent;
        // Rounding up means the slider never shows less than the stored volume. A value of 0.751
        // already displays as 76.
        music.tempValue = Mathf.CeilToInt(musicTemp * 100.0f);
        music.UpdateText();
        music.slider.onValueChanged = slideEvent;

        slideEvent = sfx.slider.onValueChanged;
        sfx.slider.onValueChanged = save_slideEvent;
        sfx.tempValue = Mathf.CeilToInt(sfxTemp * 100.0f);
        sfx.UpdateText();
        sfx.slider.onValueChanged = slideEvent;

        toogleEvent = mute.toggle.onValueChanged;
        mute.toggle.onValueChanged = save_toogleEvent;
        mute.tempValue = muteTemp;
        mute.toggle.onValueChanged = toogleEvent;
    }

    /// <summary>
    /// Despite the InUI names, these checks compare live Options1 values with Options1's own
    /// default fields and never read the widgets. A widget edit that has not been committed does
    /// not affect the result.
    /// </summary>
    public bool IsNotDeffaultISettingsInUI()
    {
        return IsNotDeffaultIGamePlaySettingsInUI() || IsNotDeffaultIControlsSettingsInUI() || IsNotDeffaultIGraphicSettingsInUI() || IsNotDeffaultISoundSettingsInUI();
    }

    /// <summary>
    /// Each live gameplay value is compared with its matching *Def field; the first mismatch makes
    /// the whole expression true.
    /// </summary>
    public bool IsNotDeffaultIGamePlaySettingsInUI()
    {
        return Options1.instance.invertlook != Options1.instance.invertXDef
            || Options1.instance.invertlookx != Options1.instance.invertYDef
            || Options1.instance.sensitivity != Options1.instance.sensitivityDef
            || Options1.instance.autoaim != Options1.instance.autoAimDef
            || Options1.instance.autojump != Options1.instance.autoJumpDef
            || Options1.instance.allowHints != Options1.instance.allowHintsDef
            || Options1.instance.creativeFlySpeed != Options1.instance.creativeFlySpeedDef
            ;
    }

    /// <summary>
    /// Compares actualSettings with daffaultSettings key by key, using the same member pairs that
    /// LoadDeffaultControlsSettingsInUI copies.
    /// </summary>
    public bool IsNotDeffaultIControlsSettingsInUI()
    {
        return Options1.instance.actualSettings.moveUp != Options1.instance.daffaultSettings.moveUp
            || Options1.instance.actualSettings.moveDown != Options1.instance.daffaultSettings.moveDown
            || Options1.instance.actualSettings.moveRight != Options1.instance.daffaultSettings.moveRight
            || Options1.instance.actualSettings.moveLeft != Options1.instance.daffaultSettings.moveLeft
            || Options1.instance.actualSettings.createUseAutoAim != Options1.instance.daffaultSettings.createUseAutoAim
            || Options1.instance.actualSettings.destroyAttack != Options1.instance.daffaultSettings.destroyAttack
            || Options1.instance.actualSettings.detonateMines != Options1.instance.daffaultSettings.detonateMines
            || Options1.instance.actualSettings.dropItemFlyOnOf != Options1.instance.daffaultSettings.dropItemFlyOnOf
            || Options1.instance.actualSettings.jumpFlyUp != Options1.instance.daffaultSettings.jumpFlyUp
            || Options1.instance.actualSettings.jumpFlyDown != Options1.instance.daffaultSettings.jumpFlyDown
            || Options1.instance.actualSettings.previousItem != Options1.instance.daffaultSettings.previousItem
            || Options1.instance.actualSettings.nextItem != Options1.instance.daffaultSettings.nextItem
            || Options1.instance.actualSettings.switchView != Options1.instance.daffaultSettings.switchView
            || Options1.instance.actualSettings.inventory != Options1.instance.daffaultSettings.inventory
            || Options1.instance.actualSettings.help != Options1.instance.daffaultSettings.help
            || Options1.instance.actualSettings.sailForward != Options1.instance.daffaultSettings.sailForward
            || Options1.instance.actualSettings.sailBackwardGuiOnOff != Options1.instance.daffaultSettings.sailBackwardGuiOnOff
            || Options1.instance.actualSettings.sailPaddleRight != Options1.instance.daffaultSettings.sailPaddleRight
            || Options1.instance.actualSettings.sailPaddleLeft != Options1.instance.daffaultSettings.sailPaddleLeft
            ;
    }

    /// <summary>
    /// Screen width, height and fullscreen are not part of this comparison, matching
    /// LoadDeffaultGraphicSettingsInUI, which does not reset them.
    /// </summary>
    public bool IsNotDeffaultIGraphicSettingsInUI()
    {
        return Options1.instance.Sunshafts != Options1.instance.sunShaftsDef
            || Options1.instance.smallcubes != Options1.instance.smallCubesDef
            || Options1.instance.GUIOn != Options1.instance.guiOnDef
            || Options1.instance.texturesQuality != Options1.instance.texturesQualityDef
            || Options1.instance.antiAliasing != Options1.instance.antiAliasingDef
            || Options1.instance.shadowResolution != Options1.instance.shadowResolutionDef
            || Options1.instance.shadowDistance != Options1.instance.shadowDistanceDef
            || Options1.instance.waterResolution != Options1.instance.waterResolutionDef
            || Options1.instance.waterQuality != Options1.instance.waterQualityDef
            || Options1.instance.skyCloudQuality != Options1.instance.skyCloudQualityDef
            || Options1.instance.skyCloudDetail != Options1.instance.skyCloudDetailDef
            || Options1.instance.skyUseTemporalyAntialiasing != Options1.instance.skyUseTemporalyAntialiasingDef
            || Options1.instance.ambientOclusion != Options1.instance.ambientOclusionDef
            || Options1.instance.bloom != Options1.instance.bloomDef
            || Options1.instance.vignette != Options1.instance.vignetteDef
            || Options1.instance.gamma != Options1.instance.gammaDef
            ;
    }
    
    /// <summary>
    /// Only the two volumes are compared, with exact float equality; mute is not checked here and
    /// LoadDeffaultSoundSettingsInUI does not reset it.
    /// </summary>
    public bool IsNotDeffaultISoundSettingsInUI()
    {
        return Options1.instance.MusicSound != Options1.instance.musicDef
            || Options1.instance.SfxSound != Options1.instance.sfxDef;
    }
    
    /// <summary>
    /// Writes defaults into Options1 immediately, not only into the widgets. Afterwards the
    /// IsNotSaved checks compare those defaults with the snapshot, and UpdatePreviousSettings can
    /// still undo them because the snapshot is left untouched.
    /// </summary>
    public void LoadDeffaultSettingsInUI()
    {
        LoadDeffaultGamePlaySettingsInUI();
        LoadDeffaultControlsSettingsInUI();
        LoadDeffaultGraphicSettingsInUI();
        LoadDeffaultSoundSettingsInUI();
    }

    /// <summary>
    /// Each default goes into the widget and into Options1 in one chained statement, with the
    /// control's event detached as in LoadGamePlaySettingsInUI.
    /// </summary>
    public void LoadDeffaultGamePlaySettingsInUI()
    {
        Toggle.ToggleEvent toogleEvent; 
        Toggle.ToggleEvent save_toogleEvent = new Toggle.ToggleEvent();
        Slider.SliderEvent slideEvent; 
        Slider.SliderEvent save_slideEvent = new Slider.SliderEvent();
        Dropdown.DropdownEvent dropDownEvent;
        Dropdown.DropdownEvent save_dropDownEvent = new Dropdown.DropdownEvent();

        toogleEvent = invertX.toggle.onValueChanged;
        invertX.toggle.onValueChanged = save_toogleEvent;
        // In a C# assignment chain the value assigned to tempValue is passed on to Options1
        // without calling tempValue's getter. Both therefore receive invertXDef exactly as stored.
        Options1.instance.invertlook = invertX.tempValue = Options1.instance.invertXDef;
        invertX.toggle.onValueChanged = toogleEvent;

        toogleEvent = invertY.toggle.onValueChanged;
        invertY.toggle.onValueChanged = save_toogleEvent;
        Options1.instance.invertlookx = invertY.tempValue = Options1.instance.invertYDef;
        invertY.toggle.onValueChanged = toogleEvent;

        slideEvent = lookSpeed.slider.onValueChanged;
        lookSpeed.slider.onValueChanged = save_slideEvent;
        // Here the chain runs the other way, Options1 first and then the widget, but both still
        // receive sensitivityDef.
        lookSpeed.tempValue = Options1.instance.sensitivity = Options1.instance.sensitivityDef;
        lookSpeed.UpdateText();
        lookSpeed.slider.onValueChanged = slideEvent;

        toogleEvent = autoAim.toggle.onValueChanged;
        autoAim.toggle.onValueChanged = save_toogleEvent;
        Options1.instance.autoaim = autoAim.tempValue = Options1.instance.autoAimDef;
        autoAim.toggle.onValueChanged = toogleEvent;

        toogleEvent = autoJump.toggle.onValueChanged;
        autoJump.toggle.onValueChanged = save_toogleEvent;
        Options1.instance.autojump = autoJump.tempValue = Options1.instance.autoJumpDef;
        autoJump.toggle.onValueChanged = toogleEvent;

        toogleEvent = allowHints.toggle.onValueChanged;
        allowHints.toggle.onValueChanged = save_toogleEvent;
        Options1.instance.allowHints = allowHints.tempValue = Options1.instance.allowHintsDef;
        allowHints.toggle.onValueChanged = toogleEvent;

        slideEvent = creativeFlySpeed.slider.onValueChanged;
        creativeFlySpeed.slider.onValueChanged = save_slideEvent;
        creativeFlySpeed.tempValue = Options1.instance.creativeFlySpeed = Options1.instance.creativeFlySpeedDef;
        creativeFlySpeed.UpdateText();
        creativeFlySpeed.slider.onValueChanged = slideEvent;

        invertX.UpdateMenuItem();
        invertY.UpdateMenuItem();
        lookSpeed.UpdateMenuItem();
        autoAim.UpdateMenuItem();
        autoJump.UpdateMenuItem();
        allowHints.UpdateMenuItem();
        creativeFlySpeed.UpdateMenuItem();
    }

    /// <summary>
    /// Copies each default key into both actualSettings and the key box with no event swap and no
    /// menu refresh. The change takes effect in Options1 at once, before any commit.
    /// </summary>
    public void LoadDeffaultControlsSettingsInUI()
    {
        Options1.instance.actualSettings.moveUp = moveUp.tempValue = Options1.instance.daffaultSettings.moveUp;
        Options1.instance.actualSettings.moveDown = moveDown.tempValue = Options1.instance.daffaultSettings.moveDown;
        Options1.instance.actualSettings.moveRight = moveRight.tempValue = Options1.instance.daffaultSettings.moveRight;
        Options1.instance.actualSettings.moveLeft = moveLeft.tempValue = Options1.instance.daffaultSettings.moveLeft;
        Options1.instance.actualSettings.createUseAutoAim = createUse.tempValue = Options1.instance.daffaultSettings.createUseAutoAim;
        Options1.instance.actualSettings.destroyAttack = destroyAttack.tempValue = Options1.instance.daffaultSettings.destroyAttack;
        Options1.instance.actualSettings.detonateMines = detonateMines.tempValue = Options1.instance.daffaultSettings.detonateMines;
        Options1.instance.actualSettings.dropItemFlyOnOf = dropFlyOnOFf.tempValue = Options1.instance.daffaultSettings.dropItemFlyOnOf;
        Options1.instance.actualSettings.jumpFlyUp = jumpFlyUp.tempValue = Options1.instance.daffaultSettings.jumpFlyUp;
        Options1.instance.actualSettings.jumpFlyDown = jumpFlyDown.tempValue = Options1.instance.daffaultSettings.jumpFlyDown;
        Options1.instance.actualSettings.previousItem = previousItem.tempValue = Options1.instance.daffaultSettings.previousItem;
        Options1.instance.actualSettings.nextItem = nextItem.tempValue = Options1.instance.daffaultSettings.nextItem;
        Options1.instance.actualSettings.switchView = switchView.tempValue = Options1.instance.daffaultSettings.switchView;
        Options1.instance.actualSettings.inventory = inventory.tempValue = Options1.instance.daffaultSettings.inventory;
        Options1.instance.actualSettings.help = help.tempValue = Options1.instance.daffaultSettings.help;
        Options1.instance.actualSettings.sailForward = sailForward.tempValue = Options1.instance.daffaultSettings.sailForward;
        Options1.instance.actualSettings.sailBackwardGuiOnOff = sailBackward.tempValue = Options1.instance.daffaultSettings.sailBackwardGuiOnOff;
        Options1.instance.actualSettings.sailPaddleRight = sailRight.tempValue = Options1.instance.daffaultSettings.sailPaddleRight;
        Options1.instance.actualSettings.sailPaddleLeft = sailLeft.tempValue = Options1.instance.daffaultSettings.sailPaddleLeft;
    }

    /// <summary>
    /// Resolution and fullscreen are not reset here, yet their menu items are still refreshed
    /// below. Everything else gets its *Def value in both Options1 and the widget.
    /// </summary>
    public void LoadDeffaultGraphicSettingsInUI()
    {
        Toggle.ToggleEvent toogleEvent; 
        Toggle.ToggleEvent save_toogleEvent = new Toggle.ToggleEvent();
        Slider.SliderEvent slideEvent; 
        Slider.SliderEvent save_slideEvent = new Slider.SliderEvent();
        Dropdown.DropdownEvent dropDownEvent;
        Dropdown.DropdownEvent save_dropDownEvent = new Dropdown.DropdownEvent();

        toogleEvent = sunShafts.toggle.onValueChanged;
        sunShafts.toggle.onValueChanged = save_toogleEvent;
        Options1.instance.Sunshafts = sunShafts.tempValue = Options1.instance.sunShaftsDef;
        sunShafts.toggle.onValueChanged = toogleEvent;

        toogleEvent = smallCubes.toggle.onValueChanged;
        smallCubes.toggle.onValueChanged = save_toogleEvent;
        Options1.instance.smallcubes = smallCubes.tempValue = Options1.instance.smallCubesDef;
        smallCubes.toggle.onValueChanged = toogleEvent;

        toogleEvent = guiOn.toggle.onValueChanged;
        guiOn.toggle.onValueChanged = save_toogleEvent;
        Options1.instance.GUIOn = guiOn.tempValue = Options1.instance.guiOnDef;
        guiOn.toggle.onValueChanged = toogleEvent;

        // The dropdowns receive their default indices while their events are detached, the same
        // way the graphic load method does it.
        dropDownEvent = texturesQuality.dropDown.onValueChanged;
        texturesQuality.dropDown.onValueChanged = save_dropDownEvent;
        Options1.instance.texturesQuality = texturesQuality.tempValue =  Options1.instance.texturesQualityDef;
        texturesQuality.dropDown.onValueChanged = dropDownEvent;

        dropDownEvent = antiAliasing.dropDown.onValueChanged;
        antiAliasing.dropDown.onValueChanged = save_dropDownEvent;
        Options1.instance.antiAliasing = antiAliasing.tempValue = Options1.instance.antiAliasingDef;
        antiAliasing.dropDown.onValueChanged = dropDownEvent;

        dropDownEvent = shadowResolution.dropDown.onValueChanged;
        shadowResolution.dropDown.onValueChanged = save_dropDownEvent;
        Options1.instance.shadowResolution = shadowResolution.tempValue = Options1.instance.shadowResolutionDef;
        shadowResolution.dropDown.onValueChanged = dropDownEvent;

        dropDownEvent = shadowDistance.dropDown.onValueChanged;
        shadowDistance.dropDown.onValueChanged = save_dropDownEvent;
        Options1.instance.shadowDistance = shadowDistance.tempValue = Options1.instance.shadowDistanceDef;
        shadowDistance.dropDown.onValueChanged = dropDownEvent;

        dropDownEvent = waterResolution.dropDown.onValueChanged;
        waterResolution.dropDown.onValueChanged = save_dropDownEvent;
        Options1.instance.waterResolution = waterResolution.tempValue = Options1.instance.waterResolutionDef;
        waterResolution.dropDown.onValueChanged = dropDownEvent;

        dropDownEvent = waterQuality.dropDown.onValueChanged;
        waterQuality.dropDown.onValueChanged = save_dropDownEvent;
        Options1.instance.waterQuality = waterQuality.tempValue = Options1.instance.waterQualityDef;
        waterQuality.dropDown.onValueChanged = dropDownEvent;

        slideEvent = skyCloudQuality.slider.onValueChanged;
        skyCloudQuality.slider.onValueChanged = save_slideEvent;
        skyCloudQuality.tempValue = Options1.instance.skyCloudQuality = Options1.instance.skyCloudQualityDef;
        skyCloudQuality.UpdateText();
        skyCloudQuality.slider.onValueChanged = slideEvent;

        slideEvent = skyCloudDetail.slider.onValueChanged;
        skyCloudDetail.slider.onValueChanged = save_slideEvent;
        skyCloudDetail.tempValue = Options1.instance.skyCloudDetail = Options1.instance.skyCloudDetailDef;
        skyCloudDetail.UpdateText();
        skyCloudDetail.slider.onValueChanged = slideEvent;

        toogleEvent = skyUseTemporalyAntialiasing.toggle.onValueChanged;
        skyUseTemporalyAntialiasing.toggle.onValueChanged = save_toogleEvent;
        Options1.instance.skyUseTemporalyAntialiasing = skyUseTemporalyAntialiasing.tempValue = Options1.instance.skyUseTemporalyAntialiasingDef; 
        skyUseTemporalyAntialiasing.toggle.onValueChanged = toogleEvent;
        
        toogleEvent = ambientOclusion.toggle.onValueChanged;
        ambientOclusion.toggle.onValueChanged = save_toogleEvent;
        Options1.instance.ambientOclusion = ambientOclusion.tempValue = Options1.instance.ambientOclusionDef;
        ambientOclusion.toggle.onValueChanged = toogleEvent;
        
        toogleEvent = bloom.toggle.onValueChanged;
        bloom.toggle.onValueChanged = save_toogleEvent;
        Options1.instance.bloom = bloom.tempValue = Options1.instance.bloomDef;
        bloom.toggle.onValueChanged = toogleEvent;
        
        toogleEvent = vignette.toggle.onValueChanged;
        vignette.toggle.onValueChanged = save_toogleEvent;
        Options1.instance.vignette = vignette.tempValue = Options1.instance.vignetteDef;
        vignette.toggle.onValueChanged = toogleEvent;
        
        slideEvent = gamma.slider.onValueChanged;
        gamma.slider.onValueChanged = save_slideEvent;
        gamma.tempValue = Options1.instance.gamma = Options1.instance.gammaDef;
        gamma.UpdateText();
        gamma.slider.onValueChanged = slideEvent;

        // Refreshes only after every default is set and every event reattached. music and sfx are
        // not refreshed here; LoadDeffaultSoundSettingsInUI handles those.
        sunShafts.UpdateMenuItem();
        smallCubes.UpdateMenuItem();
        guiOn.UpdateMenuItem();
        resolution.UpdateMenuItem();
        fullscreen.UpdateMenuItem();
        texturesQuality.UpdateMenuItem();
        antiAliasing.UpdateMenuItem();
        shadowResolution.UpdateMenuItem();
        shadowDistance.UpdateMenuItem();
        waterResolution.UpdateMenuItem();
        waterQuality.UpdateMenuItem();
        skyCloudQuality.UpdateMenuItem();
        skyCloudDetail.UpdateMenuItem(); 
        skyUseTemporalyAntialiasing.UpdateMenuItem();
            
        ambientOclusion.UpdateMenuItem();
        bloom.UpdateMenuItem();
        vignette.UpdateMenuItem();
        gamma.UpdateMenuItem();
    }     

    /// <summary>
    /// Options1 receives the raw default fraction, while the slider receives it rounded up to whole
    /// percent, so the two can disagree. For example, a default of 0.755 leaves Options1 at 0.755
    /// and the slider at 76, and a later UpdateSoundSettings stores 0.76. mute is left unchanged.
    /// </summary>
    public void LoadDeffaultSoundSettingsInUI()
    {
        Toggle.ToggleEvent toogleEvent; 
        Toggle.ToggleEvent save_toogleEvent = new Toggle.ToggleEvent();
        Slider.SliderEvent slideEvent; 
        Slider.SliderEvent save_slideEvent = new Slider.SliderEvent();
        Dropdown.DropdownEvent dropDownEvent;
        Dropdown.DropdownEvent save_dropDownEvent = new Dropdown.DropdownEvent();

        slideEvent = music.slider.onValueChanged;
        music.slider.onValueChanged = save_slideEvent;
        Options1.instance.MusicSound = Options1.instance.musicDef;
        music.tempValue = Mathf.CeilToInt(Options1.instance.musicDef * 100.0f);
        music.UpdateText();
        music.slider.onValueChanged = slideEvent;

        slideEvent = sfx.slider.onValueChanged;
        sfx.slider.onValueChanged = save_slideEvent;
        Options1.instance.SfxSound = Options1.instance.sfxDef;
        sfx.tempValue = Mathf.CeilToInt(Options1.instance.sfxDef * 100.0f);
        sfx.UpdateText();
        sfx.slider.onValueChanged = slideEvent;
        // Only the two volume menu items are refreshed; mute keeps both its value and its
        // displayed state.
        music.UpdateMenuItem();
        sfx.UpdateMenuItem();
    }
    
    /// <summary>
    /// id must be a valid index into daffaultSettings.graphicPresets. Only textures, anti-aliasing,
    /// shadows, water and the three sky settings come from the preset. The other graphics options
    /// keep their values, and no UpdateMenuItem call follows.
    /// </summary>
    public void LoadGraphicPrefab(int id)
    {
        Toggle.ToggleEvent toogleEvent; 
        Toggle.ToggleEvent save_toogleEvent = new Toggle.ToggleEvent();
        Slider.SliderEvent slideEvent; 
        Slider.SliderEvent save_slideEvent = new Slider.SliderEvent();
        Dropdown.DropdownEvent dropDownEvent;
        Dropdown.DropdownEvent save_dropDownEvent = new Dropdown.DropdownEvent();

        // Each preset value goes into Options1 and the widget together, with the control's event
        // detached. Note that the preset member is textureQuality, while the Options1 member is
        // texturesQuality.
        dropDownEvent = texturesQuality.dropDown.onValueChanged;
        texturesQuality.dropDown.onValueChanged = save_dropDownEvent;
        Options1.instance.texturesQuality = texturesQuality.tempValue = Options1.instance.daffaultSettings.graphicPresets[id].textureQuality;
        texturesQuality.dropDown.onValueChanged = dropDownEvent;

        dropDownEvent = antiAliasing.dropDown.onValueChanged;
        antiAliasing.dropDown.onValueChanged = save_dropDownEvent;
        Options1.instance.antiAliasing = antiAliasing.tempValue = Options1.instance.daffaultSettings.graphicPresets[id].antiAliasing;
        antiAliasing.dropDown.onValueChanged = dropDownEvent;

        dropDownEvent = shadowResolution.dropDown.onValueChanged;
        shadowResolution.dropDown.onValueChanged = save_dropDownEvent;
        Options1.instance.shadowResolution = shadowResolution.tempValue = Options1.instance.daffaultSettings.graphicPresets[id].shadowResolution;
        shadowResolution.dropDown.onValueChanged = dropDownEvent;

        dropDownEvent = shadowDistance.dropDown.onValueChanged;
        shadowDistance.dropDown.onValueChanged = save_dropDownEvent;
        Options1.instance.shadowDistance = shadowDistance.tempValue = Options1.instance.daffaultSettings.graphicPresets[id].shadowDistance;
        shadowDistance.dropDown.onValueChanged = dropDownEvent;

        dropDownEvent = waterResolution.dropDown.onValueChanged;
        waterResolution.dropDown.onValueChanged = save_dropDownEvent;
        Options1.instance.waterResolution = waterResolution.tempValue = Options1.instance.daffaultSettings.graphicPresets[id].waterResolution;
        waterResolution.dropDown.onValueChanged = dropDownEvent;

        dropDownEvent = waterQuality.dropDown.onValueChanged;
        waterQuality.dropDown.onValueChanged = save_dropDownEvent;
        Options1.instance.waterQuality = waterQuality.tempValue = Options1.instance.daffaultSettings.graphicPresets[id].waterQuality;
        waterQuality.dropDown.onValueChanged = dropDownEvent;

        slideEvent = skyCloudQuality.slider.onValueChanged;
        skyCloudQuality.slider.onValueChanged = save_slideEvent;
        skyCloudQuality.tempValue = Options1.instance.skyCloudQuality = Options1.instance.daffaultSettings.graphicPresets[id].skyCloudQuality;
        skyCloudQuality.UpdateText();
        skyCloudQuality.slider.onValueChanged = slideEvent;

        slideEvent = skyCloudDetail.slider.onValueChanged;
        skyCloudDetail.slider.onValueChanged = save_slideEvent;
        skyCloudDetail.tempValue = Options1.instance.skyCloudDetail = Options1.instance.daffaultSettings.graphicPresets[id].skyCloudDetail;
        skyCloudDetail.UpdateText();
        skyCloudDetail.slider.onValueChanged = slideEvent;

        toogleEvent = skyUseTemporalyAntialiasing.toggle.onValueChanged;
        skyUseTemporalyAntialiasing.toggle.onValueChanged = save_toogleEvent;
        Options1.instance.skyUseTemporalyAntialiasing = skyUseTemporalyAntialiasing.tempValue = Options1.instance.daffaultSettings.graphicPresets[id].skyUseTemporalyAntialiasing; 
        skyUseTemporalyAntialiasing.toggle.onValueChanged = toogleEvent;
    }

    /// <summary>
    /// Commits widget values to Options1 but leaves the snapshot as it was. The IsNotSaved checks
    /// therefore keep reporting the differences until LoadTempValues is called again.
    /// </summary>
    public void UpdateSettings()
    {       
        UpdateGamePlaySettings();
        UpdateControlsSettings();
        UpdateGraphicSettings();
        UpdateSoundSettings();
    }

    /// <summary>
    /// The (int) casts drop any fractional part the slider value may carry, so a value of 3.7 would
    /// be stored as 3.
    /// </summary>
    public void UpdateGamePlaySettings()
    {
         Options1.instance.invertlook = invertX.tempValue;
         Options1.instance.invertlookx = invertY.tempValue;
         Options1.instance.sensitivity = (int)lookSpeed.tempValue;
         Options1.instance.autoaim = autoAim.tempValue;
         Options1.instance.autojump = autoJump.tempValue;
         Options1.instance.allowHints = allowHints.tempValue;
         Options1.instance.creativeFlySpeed = (int)creativeFlySpeed.tempValue;
    }

    /// <summary>
    /// Copies each key box into actualSettings using the same member pairs as
    /// LoadControlsSettingsTemp, so a subsequent snapshot reads back exactly these keys.
    /// </summary>
    public void UpdateControlsSettings()
    {
        Options1.instance.actualSettings.moveUp = moveUp.tempValue;
        Options1.instance.actualSettings.moveDown = moveDown.tempValue;
        Options1.instance.actualSettings.moveRight = moveRight.tempValue;
        Options1.instance.actualSettings.moveLeft = moveLeft.tempValue;
        Options1.instance.actualSettings.createUseAutoAim = createUse.tempValue;
        Options1.instance.actualSettings.destroyAttack = destroyAttack.tempValue;
        Options1.instance.actualSettings.detonateMines = detonateMines.tempValue;
        Options1.instance.actualSettings.dropItemFlyOnOf = dropFlyOnOFf.tempValue;
        Options1.instance.actualSettings.jumpFlyUp = jumpFlyUp.tempValue;
        Options1.instance.actualSettings.jumpFlyDown = jumpFlyDown.tempValue;
        Options1.instance.actualSettings.previousItem = previousItem.tempValue;
        Options1.instance.actualSettings.nextItem = nextItem.tempValue;
        Options1.instance.actualSettings.switchView = switchView.tempValue;
        Options1.instance.actualSettings.inventory = inventory.tempValue;
        Options1.instance.actualSettings.help = help.tempValue;
        Options1.instance.actualSettings.sailForward = sailForward.tempValue;
        Options1.instance.actualSettings.sailBackwardGuiOnOff = sailBackward.tempValue;
        Options1.instance.actualSettings.sailPaddleRight = sailRight.tempValue;
        Options1.instance.actualSettings.sailPaddleLeft = sailLeft.tempValue;
    }

    /// <summary>
    /// The three boolean toggles are copied unconditionally, while resolution goes through a change
    /// check first.
    /// </summary>
    public void UpdateGraphicSettings()
    {
        Options1.instance.Sunshafts = sunShafts.tempValue;
        Options1.instance.smallcubes = smallCubes.tempValue;
        Options1.instance.GUIOn = guiOn.tempValue;

        // resolution.tempValue must be a valid index into allowedResolutions. Suppose index 0 is
        // 1280×720 and index 1 is 1920×1080: switching from 0 to 1 changes the size, so the new
        // width, height and fullscreen are stored and UpdateResolution is called once. Toggling
        // only fullscreen also triggers it; leaving all three unchanged skips it.
        if (Options1.instance.screenWidth != Options1.instance.allowedResolutions[resolution.tempValue].width ||
            Options1.instance.screenHeight != Options1.instance.allowedResolutions[resolution.tempValue].height ||
            Options1.instance.fullscreen != fullscreen.tempValue)
        {
            Debug.Log("Update Resolution");
            Options1.instance.screenWidth = Options1.instance.allowedResolutions[resolution.tempValue].width;
            Options1.instance.screenHeight = Options1.instance.allowedResolutions[resolution.tempValue].height;
            Options1.instance.fullscreen = fullscreen.tempValue;
            Options1.instance.UpdateResolution();
        }
        // The remaining graphics values are copied after the resolution step whether or not
        // UpdateResolution was called.
        Options1.instance.texturesQuality = texturesQuality.tempValue;
        Options1.instance.antiAliasing = antiAliasing.tempValue;
        Options1.instance.shadowResolution = shadowResolution.tempValue;
        Options1.instance.shadowDistance = shadowDistance.tempValue;
        Options1.instance.waterResolution = waterResolution.tempValue;
        Options1.instance.waterQuality = waterQuality.tempValue;
        Options1.instance.skyCloudQuality = (int)skyCloudQuality.tempValue;
        Options1.instance.skyCloudDetail = (int)skyCloudDetail.tempValue;
        Options1.instance.skyUseTemporalyAntialiasing = skyUseTemporalyAntialiasing.tempValue;
        Options1.instance.ambientOclusion = ambientOclusion.tempValue;
        Options1.instance.bloom = bloom.tempValue;
        Options1.instance.vignette = vignette.tempValue;
        Options1.instance.gamma = (int)gamma.tempValue;
    }

    /// <summary>
    /// Converts whole percent back to a fraction. For example, 76 becomes 0.76, and a slider loaded
    /// from 0.755 therefore commits 0.76 rather than the original value.
    /// </summary>
    public void UpdateSoundSettings()
    {
        Options1.instance.MusicSound = (float) music.tempValue / 100.0f;
        Options1.instance.SfxSound = (float) sfx.tempValue / 100.0f;
        Options1.instance.mute = mute.tempValue;        
    }

    /// <summary>
    /// Rolls Options1 back to the last snapshot, undoing both commits and defaults or presets
    /// applied since then. The widgets are not touched, so LoadSettingsInUI is needed to show the
    /// restored values.
    /// </summary>
    public void UpdatePreviousSettings()
    {
        UpdatePreviousGamePlaySettings();
        UpdatePreviousControlsSettings();
        UpdatePreviousGraphicSettings();
        UpdatePreviousSoundSettings();
    }

    /// <summary>
    /// Copies the gameplay snapshot back into Options1 directly, with no widget involved and no
    /// conversion.
    /// </summary>
    public void UpdatePreviousGamePlaySettings()
    {
        Options1.instance.invertlook = invertXTemp;
        Options1.instance.invertlookx = invertYTemp;
        Options1.instance.sensitivity = lookSpeedTemp;
        Options1.instance.autoaim = autoAimTemp;
        Options1.instance.autojump = autoJumpTemp;
        Options1.instance.allowHints = allowHintsTemp;
        Options1.instance.creativeFlySpeed = creativeFlySpeedTemp;
    }

    /// <summary>
    /// Restores every binding in actualSettings from the snapshot, reversing UpdateControlsSettings
    /// and LoadDeffaultControlsSettingsInUI alike.
    /// </summary>
    public void UpdatePreviousControlsSettings()
    {
        Options1.instance.actualSettings.moveUp = moveUpTemp;
        Options1.instance.actualSettings.moveDown = moveDownTemp;
        Options1.instance.actualSettings.moveRight = moveRightTemp;
        Options1.instance.actualSettings.moveLeft = moveLeftTemp;
        Options1.instance.actualSettings.createUseAutoAim = createUseTemp;
        Options1.instance.actualSettings.destroyAttack = destroyAttackTemp;
        Options1.instance.actualSettings.detonateMines = detonateMinesTemp;
        Options1.instance.actualSettings.dropItemFlyOnOf = dropFlyOnOFfTemp;
        Options1.instance.actualSettings.jumpFlyUp = jumpFlyUpTemp;
        Options1.instance.actualSettings.jumpFlyDown = jumpFlyDownTemp;
        Options1.instance.actualSettings.previousItem = previousItemTemp;
        Options1.instance.actualSettings.nextItem = nextItemTemp;
        Options1.instance.actualSettings.switchView = switchViewTemp;
        Options1.instance.actualSettings.inventory = inventoryTemp;
        Options1.instance.actualSettings.help = helpTemp;
        Options1.instance.actualSettings.sailForward = sailForwardTemp;
        Options1.instance.actualSettings.sailBackwardGuiOnOff = sailBackwardTemp;
        Options1.instance.actualSettings.sailPaddleRight = sailRightTemp;
        Options1.instance.actualSettings.sailPaddleLeft = sailLeftTemp;
    }

    public void UpdatePreviousGraphicSettings()
    {
        Options1.instance.Sunshafts = sunShaftsTemp;
        Options1.instance.smallcubes = smallCubesTemp;
        Options1.instance.GUIOn = guiOnTemp;

        // Compares against the snapshot's pixel size rather than a dropdown index, so a size
        // missing from the allowed list is restored as it was. UpdateResolution runs only if
        // width, height or fullscreen differ from what Options1 holds now.
        if (Options1.instance.screenWidth != screenWidthTemp ||
            Options1.instance.screenHeight != screenHeightTemp ||
            Options1.instance.fullscreen != fullscreenTemp)
        {
            Debug.Log("Update Resolution");
            Options1.instance.screenWidth = screenWidthTemp;
            Options1.instance.screenHeight = screenHeightTemp;
            Options1.instance.fullscreen = fullscreenTemp;
            Options1.instance.UpdateResolution();
        }
        Options1.instance.texturesQuality = texturesQualityTemp;
        Options1.instance.antiAliasing = antiAliasingTemp;
        Options1.instance.shadowResolution = shadowResolutionTemp;
        Options1.instance.shadowDistance = shadowDistanceTemp;
        Options1.instance.waterResolution = waterResolutionTemp;
        Options1.instance.waterQuality = waterQualityTemp;
        Options1.instance.skyCloudQuality = (int)skyCloudQualityTemp;
        Options1.instance.skyCloudDetail = (int)skyCloudDetailTemp;
        Options1.instance.skyUseTemporalyAntialiasing = skyUseTemporalyAntialiasingTemp;
        Options1.instance.ambientOclusion = ambientOclusionTemp;
        Options1.instance.bloom = bloomTemp;
        Options1.instance.vignette = vignetteTemp;
        Options1.instance.gamma = (int)gammaTemp;
    }

    /// <summary>
    /// Restores the exact snapshot fractions, so the percent rounding used by the sliders does not
    /// affect a rollback.
    /// </summary>
    public void UpdatePreviousSoundSettings()
    {
        Options1.instance.MusicSound = musicTemp;
        Options1.instance.SfxSound = sfxTemp;
        Options1.instance.mute = muteTemp;        
    }
}
