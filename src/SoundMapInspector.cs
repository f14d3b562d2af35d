/*
 * Lists the active soundfield's sound players as buttons in a scrolling browser on the left. On
 * the right it edits the selected player's name, spread, volume, pitch and loop or pause settings,
 * above its waveform and a moving playhead. For each player, AddPlayerGUI creates a button, a
 * waveform style and image, and a duration label, kept in four dictionaries keyed by the player.
 * RemovePlayerGUI and CloseActiveSoundfield take them out again. FocusPlayer, which is also handed
 * to SoundSpriteManager as its SoundPlayerHandler, switches which waveform and label are visible,
 * loads the player's values into the controls and records selectedPlayer. The control handlers
 * write straight to selectedPlayer or its sound, and Update moves the playhead and updates the
 * sprite manager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SoundMapInspector : MapInspector
{
//_________________________________________________________________constants
    
    private const int CONTROLLER_LABEL_BIN_WIDTH = 80;

//_________________________________________________________________NanoGUI

    public List<SoundSprite> soundSprites
    {
        get
        {
            return spriteManager.sprites;
        }
    }

    NanoWindow      soundBrowser;
    NanoBin         leftBin;
    NanoBin         rightBin;
    NanoImage       rightPanel;
    NanoImage       rightPanelInnerShadow;
    NanoImage       waveBackground;

//_______layout
    NanoBin         innerRightBin;
    
//_______sound controles
    NanoTextField   nameField;
    NanoSlider      radiusSlider;
    NanoSlider      volumeSlider;
    NanoSlider      pitchSlider;
    NanoRadioButton loopAlwaysButton;
    NanoRadioButton loopPauseButton;
    
//_______loop controles
    NanoLabel       pauseLabel;
    NanoRangeSlider pauseSlider;
    
//_______labels
    NanoFakeLabel pauseDurationLabel;
    NanoFakeLabel pitchValueLabel;

//_______waveform
    NanoImage playhead;

//_______association of players with nano elements
    
    Dictionary<SoundPlayer, NanoStyle> playerWaveformStyleLookup;
    Dictionary<SoundPlayer, NanoImage> playerWaveformLookup;
    Dictionary<SoundPlayer, NanoRadioButton> playerButtonLookup;
    Dictionary<SoundPlayer, NanoLabel> playerDurationLabelLookup;

//_________________________________________________________________presentation
    
    StudioStyles styles;
   
//_________________________________________________________________resources
    
    public SoundSpriteManager spriteManager;

//_________________________________________________________________model
   
    public SoundPlayer selectedPlayer;

//_____________________________________________________________________INIT

    public SoundMapInspector(Studio studio, NanoBin parent, PixelRect relativeRect, StudioStyles styles) : base(parent, relativeRect)
    {
        // Builds the browser and settings widgets, then the four lookups and the sprite manager,
        // then the bindings, and ends with Disable().
        this.studio  = studio;
        this.styles  = styles;

        leftBin      = new NanoBin(this, new PixelRect(0, 0, 240, height));

        Nano.AtlasLabel(
            leftBin, 
            Translator.Get("Sounds"), 
            styles.labelFont);

        // The browser window sits under the label, as wide as leftBin and 180 high; AddPlayerGUI
        // adds the sound buttons to it.
        soundBrowser = new NanoWindow(leftBin, new PixelRect(0, labelHeight, leftBin.width, 180), styles.windowStyle);
        
        leftDimmer   = Nano.Image(
            soundBrowser,
            new PixelRect(
                0, 
                0, 
                soundBrowser.width,
                soundBrowser.height),
            styles.greyOverlayStyle);

        // The dimmer and the inner shadow set ignoreParentLayout, unlike the sound buttons in the
        // same window, which soundBrowser.LayoutVertically stacks.
        leftDimmer.ignoreParentLayout = true; 
        leftDimmer.depth += 8;

        NanoImage leftInnerShadow = Nano.Image(
            soundBrowser,
            new PixelRect(
                0, 
                0, 
                soundBrowser.width,
                soundBrowser.height),
            styles.innerShadowStyle);

        leftInnerShadow.depth += 10;
        leftInnerShadow.ignoreParentLayout = true;

        // Zero width until UpdateRect gives it the inspector width minus leftBin's fixed 240 and
        // UI_PANEL_SEPARATION.
        rightBin      = new NanoBin(
            this, 
            new PixelRect(leftBin.xMax + UI_PANEL_SEPARATION, 0, 0, height));

        Nano.AtlasLabel(
            rightBin, 
            Translator.Get("Sound Settings"), 
            styles.labelFont);

        rightPanel  = new NanoImage(
            rightBin, 
            new PixelRect(0, labelHeight, 0, 180), 
            styles.panelStyle);
        
        rightDimmer = Nano.Image(
            rightPanel, 
            new PixelRect(0, 0, rightPanel.width, rightPanel.height),
            styles.greyOverlayStyle);

        rightDimmer.depth += 8;

        rightPanelInnerShadow = Nano.Image(
            rightPanel, 
            new PixelRect(0, 0, 0, 180),
            styles.innerShadowStyle);

        rightPanelInnerShadow.depth += 10;

        // 302 wide. Waveform images go at x = 1 inside it, and Update moves the playhead, its
        // 1-pixel-wide child, across it.
        waveBackground = Nano.Image(
            rightPanel, 
            new PixelRect(0, 0, 302, 180), 
            styles.waveBackgroundStyle);

        playhead = Nano.Image(
            waveBackground, 
            new PixelRect(0, 0, 1, 180), 
            styles.playheadStyle);

        Nano.Image(
            rightPanel, 
            new PixelRect(waveBackground.xMax, 0, 4, 180), 
            styles.seperatorStyle);

        innerRightBin = Nano.Bin(
            rightPanel, 
            new PixelRect(waveBackground.xMax + UI_PANEL_SEPARATION, 0, 310, 180));

        NanoBin layoutController = Nano.Bin(innerRightBin, new PixelRect(0, 0, CONTROLLER_LABEL_BIN_WIDTH, 180));

        // The six labels and the six rows of layoutSlider (name field bin, spread, volume, pitch,
        // loop buttons, pause range) are laid out with the same value 29, so they pair up by
        // order.
        NanoLabel nameLabel       = Nano.AtlasLabel(layoutController, Translator.Get("Name"));
        NanoLabel radiusLabel     = Nano.AtlasLabel(layoutController, Translator.Get("Spread"));
        NanoLabel volumeLabel     = Nano.AtlasLabel(layoutController, Translator.Get("Volume"));
        NanoLabel pitchLabel      = Nano.AtlasLabel(layoutController, Translator.Get("Pitch"));
        NanoLabel loopLabel       = Nano.AtlasLabel(layoutController, Translator.Get("Loop"));
        this.pauseLabel = Nano.AtlasLabel(layoutController, Translator.Get("Pause"));

        nameLabel       .AlignRight();
        radiusLabel     .AlignRight();
        volumeLabel     .AlignRight();
        pitchLabel      .AlignRight();
        loopLabel       .AlignRight();
        pauseLabel .AlignRight();

        layoutController.LayoutVertically(29, ignoreHeight: true);

        NanoBin layoutSlider      = Nano.Bin(innerRightBin, new PixelRect(layoutController.xMax + UI_PANEL_SEPARATION, 0, 220, 180));

        NanoBin layoutNameField = Nano.Bin(layoutSlider, new PixelRect(0, 0, 220, 24));
        nameField          = Nano.TextField(layoutNameField, new PixelRect(0, 0, 220, 24), "text field!", 45);
        radiusSlider       = Nano.Slider(layoutSlider, new PixelRect(0, 0, 220, 25), styles.sliderStyle);
        volumeSlider       = Nano.Slider(layoutSlider, new PixelRect(0, 0, 220, 25), styles.sliderStyle);
        pitchSlider        = Nano.Slider(layoutSlider, new PixelRect(0, 0, 220, 25), styles.sliderStyle);
        // Child of the pitch slider, 10 pixels past its right end; shows the pitch with two
        // decimals.
        pitchValueLabel    = Nano.FakeLabel(pitchSlider, new PixelRect(pitchSlider.width + 10, 3, 100, 20), "1.00");


        NanoBin layoutLoopSelection      = Nano.Bin(layoutSlider, new PixelRect(0, 0, 220, 24));
        bool labelInLongButton = true;
        loopAlwaysButton   = Nano.RadioButton(layoutLoopSelection, new PixelRect( 0, 0, 65, 24), styles.buttonSmallLongStyle, Translator.Get("Always"), labelInLongButton);
        // The second loop button starts 3 pixels after the first one's right edge.
        loopPauseButton    = Nano.RadioButton(layoutLoopSelection, new PixelRect(loopAlwaysButton.xMax + 3 , 0, 90, 24), styles.buttonSmallLongStyle, Translator.Get("With pause"), labelInLongButton);

        pauseSlider   = Nano.RangeSlider(layoutSlider, new PixelRect(0, 0, 220, 25), styles.rangeSliderStyle);
        // Empty until SetPauseRange or FocusPlayer fills it.
        pauseDurationLabel   = Nano.FakeLabel(pauseSlider, new PixelRect(pauseSlider.width + 10, 3, 100, 20), string.Empty);

        

        layoutSlider.LayoutVertically(29, ignoreHeight: true);
        layoutSlider.FitToContent();

        // The label column takes the slider column's fitted height before innerRightBin is fitted
        // and centred.
        layoutController.height = layoutSlider.height;

        innerRightBin.FitToContent();
        innerRightBin.AlignMiddle();

        layoutController.LayoutOffset(new PixelVect2(0, 6));
//_________________________________________________________________model init
        
        playerWaveformStyleLookup = new Dictionary<SoundPlayer, NanoStyle>();
        // The four lookups hold the same keys. AddPlayerGUI adds a player to all four, and
        // RemovePlayerGUI and CloseActiveSoundfield remove it from all four.
        playerWaveformLookup      = new Dictionary<SoundPlayer, NanoImage>();
        playerButtonLookup        = new Dictionary<SoundPlayer, NanoRadioButton>();
        playerDurationLabelLookup = new Dictionary<SoundPlayer, NanoLabel>();
//_________________________________________________________________________GUI

        innerRightBin.Hide();
        // Nothing is selected at first, so the settings column and every per-selection widget
        // start hidden.
        nameField.Hide();
        pauseDurationLabel.Hide();
        playhead.Hide();
        pitchValueLabel.Hide();
//_________________________________________________________________RESOURCES
        
        spriteManager = new SoundSpriteManager(new SoundPlayerHandler(FocusPlayer));
        
//_________________________________________________________________Event binding
        
        loopAlwaysButton.BindActivationEvent(new NanoAction(LoopAlwaysSelected));
        loopPauseButton .BindActivationEvent(new NanoAction(LoopWithPauseSelected));

        //sound properties
        radiusSlider.BindChangeEvent(new NanoValue(spriteManager.SetRadius));
        // SetVolume and SetPitch write to selectedPlayer without a null check. Their sliders sit
        // in innerRightBin, which FocusPlayer hides whenever the selection is cleared. Spread goes
        // straight to spriteManager.SetRadius.
        volumeSlider.BindChangeEvent(new NanoValue(SetVolume));
        pitchSlider.BindChangeEvent(new NanoValue(SetPitch));
        pauseSlider.BindChangeEvent(new NanoRange(SetPauseRange));
        
        nameField.BindChangeEvent(new NanoMessage(SetName));

        Disable();
    }

//____________________________________________________________________UPDATE

    public override bool isManipulating
    {
        get
        {
            // Plain wrapper over _isManipulating.
            return _isManipulating;
        }
        set
        {
            _isManipulating = value;
        }
    }

//________________________________________________________________________GUI
    
    public void ShowBareLayout()
    {
        // Shows the inspector dimmed on both sides, with the settings column and playhead hidden.
        Show();
        this.playhead.Hide();
        this.rightDimmer.Show();
        this.leftDimmer.Show();
        this.innerRightBin.Hide();
    }

    private void ShowPauseControl()
    {
        pauseLabel.Show();
        pauseSlider.Show();
        pauseDurationLabel.Show();
    }

    private void HidePauseControl()
    {
        pauseLabel.Hide();
        pauseSlider.Hide();
        pauseDurationLabel.Hide();
    }

//_____________________________________________________________________helper

    private void AddPlayerGUI(SoundSprite sprite)
    {
        // Creates one player's widgets, each stored under sprite.player; all but the button start
        // hidden until FocusPlayer shows them.
        bool labelInLongButton = false;

        NanoRadioButton soundButton = Nano.RadioButton(
            soundBrowser, 
            new PixelRect(0, 0, 200, 24), 
            styles.buttonSmallLongStyle, 
            sprite.sound.GetTruncatedName(30),
            labelInLongButton);

        // The button forwards activation, pointer enter and pointer exit to the sprite.
        soundButton.BindActivationEvent(new NanoAction(sprite.OnActivation));
        soundButton.BindEnterEvent(new NanoAction(sprite.OnEnter));
        soundButton.BindExitEvent(new NanoAction(sprite.OnExit));

        // Dictionary.Add throws if the player already has an entry, so a player gets its GUI only
        // once until RemovePlayerGUI runs.
        this.playerButtonLookup.Add(sprite.player, soundButton);

        // Starts deactivated; FocusPlayer sets it ACTIVE when its player is focused.
        soundButton.Deactivate();

        NanoStyle wavePngStyle = Nano.AtlasStyle(sprite.sound.waveform);
        this.playerWaveformStyleLookup.Add(sprite.player, wavePngStyle);

        // Every waveform image shares the same spot at x = 1 in waveBackground, and FocusPlayer
        // keeps at most the focused one visible.
        NanoImage wavePng = Nano.Image(
            waveBackground, 
            new PixelRect(1, 0, waveBackground.width, 180), 
            wavePngStyle);

        this.playerWaveformLookup.Add(sprite.player, wavePng);
        wavePng.Hide();

        // A duration of 2.5, for example, gives "2.500" followed by the translated word for
        // seconds.
        NanoLabel label = Nano.Label(
            waveBackground, 
            string.Format("{0:F3} " + Translator.Get("sec"), sprite.player.sound.duration));

        label.AlignRightBottom();

        this.playerDurationLabelLookup.Add(sprite.player, label);
        label.Hide();
    }

    private void RemovePlayerGUI(SoundPlayer player)
    {
        // Each element is looked up, released with Nano.Forget and removed; the indexer throws if
        // the player was never added.
        NanoRadioButton   soundButton = this.playerButtonLookup[player];        Nano.Forget(soundButton);
            this.playerButtonLookup.Remove(player);

        NanoStyle         wavePngStyle = this.playerWaveformStyleLookup[player]; Nano.Forget(wavePngStyle);
            this.playerWaveformStyleLookup.Remove(player);
        // Forget leaves the idle texture, the sound's waveform, which goes with its player.
        wavePngStyle.idle.DeleteTexture();

        NanoImage         wavePng = this.playerWaveformLookup[player];           Nano.Forget(wavePng);
            this.playerWaveformLookup.Remove(player);

        NanoLabel         durLabel = this.playerDurationLabelLookup[player];      Nano.Forget(durLabel);
            this.playerDurationLabelLookup.Remove(player);
    }
//_________________________________________________________________INTERACTION
    
    public override void OpenActiveSoundfield()
    {
        // Adds every conductor player and then builds GUI for every sprite the manager holds. This
        // relies on the lookups being empty, as CloseActiveSoundfield leaves them, because
        // AddPlayerGUI cannot add a key twice.
        spriteManager.Add(StudioManager.conductor.players);

        foreach (SoundSprite sprite in spriteManager.sprites)
        {
            AddPlayerGUI(sprite);
        }

        // Stacks the buttons with the same arguments AddPlayer and RemovePlayer use, then scrolls
        // to the top.
        soundBrowser.LayoutVertically(new int[] {14, 14, 14, 14}, 3);
        soundBrowser.ScrollToPosition(0);
    }

    public override void CloseActiveSoundfield()
    {
        // The selection is cleared first, while FocusPlayer can still find the old player's
        // widgets in the lookups that are emptied below.
        FocusPlayer(null);

        // Walking the button lookup reaches every player, because all four lookups share their
        // keys.
        foreach(KeyValuePair<SoundPlayer, NanoRadioButton> kvp in playerButtonLookup)
        {
            //GUI
            Nano.Forget(kvp.Value);
            Nano.Forget(playerWaveformLookup[kvp.Key]);
            Nano.Forget(playerWaveformStyleLookup[kvp.Key]);
            Nano.Forget(playerDurationLabelLookup[kvp.Key]);

            //release the big wave textures, that are not destroyed by Nano.
            UnityEngine.Object.Destroy(playerWaveformStyleLookup[kvp.Key].mainTexture);
            // The duration label's texture is destroyed as well.
            UnityEngine.Object.Destroy(playerDurationLabelLookup[kvp.Key].nanoTexture.texture);
        }

        playerWaveformStyleLookup.Clear();
        playerWaveformLookup.Clear();
        playerButtonLookup.Clear();
        playerDurationLabelLookup.Clear();

        // The sprites go last, after all their GUI.
        spriteManager.Clear();
    }

    public override void OnActivation()
    {
        // Restores the default map texture and shows the inspector and sprites with both dimmers
        // hidden.
        studio.map.guiTerrain.texture = studio.map.defaultMapTexture;        
        
        this.Show();
        this.spriteManager.Show();
        
        this.rightDimmer.Hide();
        this.leftDimmer.Hide();

        // Refocusing the current selection takes FocusPlayer's same-player path and shows its
        // waveform and controls again; with nothing selected it clears the panel.
        FocusPlayer(selectedPlayer);

        // While the studio is locked, Enable is skipped; the dimmers stay hidden from the two
        // lines above.
        if (StudioManager.studio.isLocked == false)
        {
            Enable();
        }

        studio.OnInspectorActivated(this);
    }

    public override void OnDeactivation()
    {
        // Hides the inspector, the pause controls, the sprites, the name field and the pitch
        // value, but keeps the selection and lookups for the next activation.
        Hide();
        HidePauseControl();
        spriteManager.Hide();

        nameField.Hide();
        pitchValueLabel.Hide();
    }

    //if another tool has acted in the meantime, refocus this one.
    public override void RefocusStudio()
    {
        UnityEngine.Debug.Log("RefocusStudio!");

        // Both branches call FocusPlayer with the current selection.
        if (selectedPlayer != null)
        {
            FocusPlayer(selectedPlayer);
        }
        else
        {
            FocusPlayer(null);
        }
    }

//____________________________________________________________________DISPLAY
    
    public override void Update()
    {
        // Nothing is updated, the sprites included, while the inspector is hidden.
        if (isHidden == false)
        {
            if (StudioManager.studio.fullscreen == false && selectedPlayer != null)
            {
                // The playhead is shown or hidden only when its visibility disagrees with the
                // playback state.
                if (selectedPlayer.isPlaying)
                {
                    if (playhead.isHidden)
                    {
                        playhead.Show();
                    }
                }
                else
                {
                    if (playhead.isHidden == false)
                    {
                        playhead.Hide();
                    }
                }

                // Moves the playhead by normalized play time: 0 gives x = 1, 0.5 gives 151 and 1
                // gives 301, starting at the waveform's offset of 1.
                playhead.x = Mathf.RoundToInt(selectedPlayer.normalizedAudioTime * 300f) + 1;
            }

            spriteManager.Update();
        }
    }

    public override void Enable()
    {
        // Turns on the inspector, the sprites and the name field and hides both dimmers; Disable
        // reverses each of these.
        interactive = true;
        spriteManager.interactive = true;

        rightDimmer.Hide();
        leftDimmer.Hide();
        nameField.interactive = true;
    }

    public override void Disable()
    {
        interactive = false;
        spriteManager.interactive = false;
        nameField.interactive = false;

        rightDimmer.Show();
        leftDimmer.Show();
    }

    public override void UpdateRect(PixelRect newRect)
    {
        width = newRect.width;
        // For example, at width 1000 rightBin becomes 760 minus UI_PANEL_SEPARATION, since leftBin
        // stays 240. The panel, dimmer and shadow copy that width, and the three text widgets are
        // repositioned.
        rightBin.width = width - leftBin.width - UI_PANEL_SEPARATION;
        rightPanel.width = rightBin.width;
        rightDimmer.width = rightPanel.width;
        rightPanelInnerShadow.width = rightBin.width;
        nameField.UpdatePosition();
        pauseDurationLabel.UpdatePosition();
        pitchValueLabel.UpdatePosition();
    }

//_________________________________________________________________INTERACTION

    public void AddPlayer(SoundPlayer player)
    {
        UnityEngine.Debug.Log("AddPlayer!");
        
        // The new sprite gets its GUI, and then the browser is laid out again and its scroll bar
        // refitted for the extra button.
        SoundSprite sprite = spriteManager.Add(player);

        AddPlayerGUI(sprite);
        
        soundBrowser.LayoutVertically(new int[] {14, 14, 14, 14}, 3);
        soundBrowser.FitScrollBar();

        // The new sprite is activated only when the studio's focus is the map and the studio is
        // not locked.
        if (this.studio.focus == Studio.Focus.MAP && this.studio.isLocked == false)
        {        
            sprite.OnActivation();
        }
    }

    public void RemovePlayer(SoundPlayer player)
    {
        // The selection is cleared before the GUI goes, because FocusPlayer(null) reads this
        // player's entries in the lookups.
        if (player == this.selectedPlayer)
        {
            FocusPlayer(null);
        }

        RemovePlayerGUI(player);
        soundBrowser.LayoutVertically(new int[] {14, 14, 14, 14}, 3);

        spriteManager.Remove(player);
    }

    public void SetName(string name)
    {
        // Acts only with a selection; an empty name becomes the translated "Untitled", a space and
        // a date-time code.
        if (this.selectedPlayer != null)
        {
            if (name.Length == 0)
            {
                name = Translator.Get("Untitled") + " " + Helpers.Time.DateTimeCode();
            }

            this.selectedPlayer.sound.Rename(name);

            // The button label is moved back to its origin and shows the new name cut by
            // GetTruncatedName(30), as in AddPlayerGUI.
            playerButtonLookup[selectedPlayer].defaultLabel.SetPosition(0, 0);
            playerButtonLookup[selectedPlayer].defaultLabel.text = this.selectedPlayer.sound.GetTruncatedName(30);
        }
    }

    public void SetVolume(float volume)
    {
        this.selectedPlayer.sound.volume = volume;
    }

    public void SetPitch(float value)
    {
        // Sets the pitch through Map with the ranges 0..1 and 0.1..2; UpdatePitchSlider calls Map
        // with the two ranges swapped.
        this.selectedPlayer.pitch = Helpers.Math.Map(0f, 1f, 0.1f, 2f, value);

        pitchValueLabel.text = string.Format("{0:F2}", this.selectedPlayer.pitch);
    }

    private void LoopAlwaysSelected()
    {
        if (this.selectedPlayer != null)
        {
            // Stores the loop mode on the sound and hides the pause range controls.
            this.selectedPlayer.sound.usingPause = false;
            HidePauseControl();
        }
    }

    private void LoopWithPauseSelected()
    {
        if (this.selectedPlayer != null)
        {
            this.selectedPlayer.sound.usingPause = true;
            ShowPauseControl();
        }
    }

    public void SetPauseRange(float min, float max)
    {
        // For example, min 0.2 and max 0.5 are stored as given and shown as "2.0 - 5.0" plus the
        // seconds word.
        if (this.selectedPlayer != null)
        {
            this.selectedPlayer.sound.minPause = min;
            this.selectedPlayer.sound.maxPause = max;
            this.pauseDurationLabel.text = GetPauseRangeString(min, max);
        }
    }

//_________________________________________________________________manager_interface

    //tell the map inspector to focus the player. If the player is null, to focus on nothing.
    public void FocusPlayer(SoundPlayer player)
    {
        //focus on same player
        if (player == this.selectedPlayer)
        {
            //hide all background pngs
            foreach(KeyValuePair<SoundPlayer, NanoImage> kvp in playerWaveformLookup)
            {
                // This is the same-player path, which is also taken when both are null. Every
                // waveform and duration label is hidden; then, for a real player, its own are
                // shown again with the name field, the pause controls per usingPause and the pitch
                // value. The method then returns without reloading any control values.
                kvp.Value.Hide();
            }

            foreach(KeyValuePair<SoundPlayer, NanoLabel> kvp in playerDurationLabelLookup)
            {
                kvp.Value.Hide();
            }

            if (player != null)
            {
                //show focused stuff
                this.playerWaveformLookup[player].Show();
                this.playerDurationLabelLookup[player].Show();

                this.nameField.Show();

                if (player.sound.usingPause)
                {
                    ShowPauseControl();
                }
                else
                {
                    HidePauseControl();
                }

                pitchValueLabel.Show();
                return;
            }
        }

        //focus on empty
        if (player == null)
        {
            // Clearing the selection hides the settings column and the playhead. If something was
            // selected, its waveform and label are hidden and its button set back to IDLE.
            this.innerRightBin.Hide();
            this.nameField.Hide();
            HidePauseControl();
            this.playhead.Hide();
            pitchValueLabel.Hide();

            if (this.selectedPlayer != null)
            {
                this.playerWaveformLookup[this.selectedPlayer].Hide();
                this.playerDurationLabelLookup[this.selectedPlayer].Hide();
                this.playerButtonLookup[this.selectedPlayer].state = NanoState.IDLE;
            }            

            // selectedPlayer becomes null only here, after the old player's widgets were reached
            // through it.
            this.selectedPlayer = null;
        }
        //focus on other
        else
        {
            //prepare ui
            if (this.selectedPlayer == null)
            {
                // Coming from no selection, the settings column, name field, playhead and pitch
                // value are revealed; the pause controls are set again below from usingPause.
                this.innerRightBin.Show();
                this.nameField.Show();
                HidePauseControl();
                this.playhead.Show();
                pitchValueLabel.Show();
            }
            else
            {
                // Coming from another player, that player's button goes back to IDLE and its
                // waveform and label are hidden.
                playerButtonLookup[this.selectedPlayer].state = NanoState.IDLE;
                playerWaveformLookup[this.selectedPlayer].Hide();
                playerDurationLabelLookup[this.selectedPlayer].Hide();
            }
            
            //focus gui on new player
            this.nameField.text  = Helpers.Text.ASCIIToUTF8(player.sound.name);
            
            // Loads the controls from the player: spread through UpdateRadiusSlider, volume
            // unchanged, and pitch through UpdatePitchSlider, which also sets the pitch text.
            UpdateRadiusSlider(player.normalizedRadius);                
            UpdateVolumeSlider(player.sound.volume);
            UpdatePitchSlider(player.sound.pitch);
            this.pauseSlider.SetRange(player.sound.minPause, player.sound.maxPause);

            this.playerWaveformLookup[player].Show();
            this.playerDurationLabelLookup[player].Show();

            this.pauseSlider.SetRange(player.sound.minPause, player.sound.maxPause);
            this.pauseDurationLabel.text = GetPauseRangeString(player.sound.minPause, player.sound.maxPause);                

            if (player.sound.usingPause)
            {
                // Exactly one loop button becomes ACTIVE to match usingPause, and the pause
                // controls follow it.
                this.loopPauseButton.state = NanoState.ACTIVE;
                this.loopAlwaysButton.state = NanoState.IDLE;
                ShowPauseControl();
            }
            else
            {
                this.loopPauseButton.state = NanoState.IDLE;
                this.loopAlwaysButton.state = NanoState.ACTIVE;
                HidePauseControl();
            }

            //extra ui handling to scroll to the active GUI element
            if (playerButtonLookup[player].state == NanoState.IDLE)
            {
                // A button still IDLE is set ACTIVE and the browser scrolls to its y position; a
                // button that is already ACTIVE causes no scroll.
                playerButtonLookup[player].state = NanoState.ACTIVE;
                soundBrowser.ScrollToPosition(playerButtonLookup[player].y);
            }

            // Recorded last, so the code above could still reach the previous selection through
            // selectedPlayer.
            this.selectedPlayer = player;                 
        }
    }

    public void UpdateRadiusSlider(float value)
    {
        // Maps a normalized radius from 0.08..1 onto a 0..1 slider position: 0.54 gives 0.5, and
        // anything at or below 0.08 gives 0 because InverseLerp clamps.
        radiusSlider.value = Mathf.InverseLerp(0.08f, 1f, value);
    }

    public void UpdateVolumeSlider(float value)
    {
        volumeSlider.value = value;
    }

    public void UpdatePitchSlider(float value)
    {
        // Reverses SetPitch's mapping; the label shows the raw pitch with two decimals, so 1 shows
        // as "1.00".
        pitchSlider.value = Helpers.Math.Map(0.1f, 2f, 0f, 1f, value);

        pitchValueLabel.text = string.Format("{0:F2}", value);
    }

//_________________________________________________________________UTILITY

    private string GetPauseRangeString(float min, float max)
    {
        // Stored pause values are multiplied by 10 and shown with one decimal: 0.2 and 0.5 become
        // "2.0 - 5.0" followed by the translated seconds word.
        return string.Format("{0:F1} - {1:F1} " + Translator.Get("sec"), min * 10f, max * 10f);
    }

//_________________________________________________________________________trash
    
    public void ActivatePaintTool(PaintTool tool)
    {
        //SKY ONLY
    }
}
