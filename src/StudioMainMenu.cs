/*
 * Builds the studio's main menu window, which has a column of radio buttons for opening
 * soundfields, a short guide, the version text and a column of language buttons. buttonLookup ties
 * each Soundfield to its button, so StudioManager's add, delete, rename and open events can reach
 * the right button, and UpdateLayout restacks the column after each change. Choosing a language
 * reads the active button's label back into the Translator.Language enum and asks the user to
 * restart. The window is built hidden and appears only through Show.
 */
using UnityEngine;
using System.Collections.Generic;

public class StudioMainMenu
{
    private bool _isActive;

    private NanoWindow window;
    private NanoBin openFieldButtonBin;
    private NanoBin languageButtonBin;

    private NanoButtonStyle buttonStyle;

    /// <summary>
    /// Each Soundfield may appear only once: Dictionary.Add throws on a duplicate, and the indexer
    /// in SetAsOpened, OnSoundfieldDeleted and OnSoundfieldRenamed throws KeyNotFoundException for
    /// a soundfield that was never added.
    /// </summary>
    private Dictionary<Soundfield, NanoRadioButton> buttonLookup;

    public StudioMainMenu(NanoBin middleBin, StudioStyles styles)
    {
        window = Nano.Window(middleBin, styles.windowStyle);
        buttonStyle = styles.buttonSmallLongStyle;

        Nano.AtlasLabel(window, new PixelVect2(14, 14), Translator.Get("Open a soundfield"), styles.labelFont);

        openFieldButtonBin = Nano.Bin(window, new PixelRect(14, 40, 0, 0));

        buttonLookup = new Dictionary<Soundfield, NanoRadioButton>();
        foreach (Soundfield soundfield in StudioManager.soundfields)
        {
            AddSoundfieldButton(soundfield);
        }
        UpdateLayout();

        NanoBin quickGuideBin = Nano.Bin(
            window,
            new PixelRect(openFieldButtonBin.x + openFieldButtonBin.width + 28, 14, 250, 400));

        Nano.AtlasLabel(quickGuideBin, new PixelVect2(0, 0), Translator.Get("Create/delete a soundfield"), styles.labelFont);
        string text = "\n" + Helpers.Text.AddLineBreaks(
            Translator.Get("Create/delete a folder in the folder 'Lydfelter' next to the Soundfield application in your file system."), 35);
        NanoLabel addText = Nano.AtlasLabel(quickGuideBin, new PixelVect2(0, 16), text, styles.tinyFont);

        // Each label is placed relative to the one above it, and the 66-pixel step leaves room for
        // the wrapped body text.
        NanoLabel whereLabel = Nano.AtlasLabel(quickGuideBin, new PixelVect2(0, addText.y + 66), Translator.Get("Add/remove sounds"), styles.labelFont);
        string text2 = "\n" + Helpers.Text.AddLineBreaks(
            Translator.Get("Add/remove .wav or .aif sound files in your soundfield folder inside the folder 'Lydfelter'."), 35);
        NanoLabel whereText = Nano.AtlasLabel(quickGuideBin, new PixelVect2(0, whereLabel.y + 16), text2, styles.tinyFont);

        NanoBin versionBin = Nano.Bin(window, new PixelRect(quickGuideBin.x + quickGuideBin.width + 14, 14, 300, 40));
        Nano.AtlasLabel(versionBin, new PixelVect2(0, 0), Translator.Get("Version"), styles.labelFont);
        string versionString = Global.VERSION_NUMBER + " (" + Global.VERSION_DATE.ToString("d MMMM yyyy") + ")";
        Nano.AtlasLabel(versionBin, new PixelVect2(0, 23), versionString, styles.tinyFont);

        // The language block starts 14 pixels below the bottom edge (yMax) of the version block.
        NanoBin languageBin = Nano.Bin(window, new PixelRect(quickGuideBin.x + quickGuideBin.width + 14, versionBin.yMax + 14, 300, 400));
        Nano.AtlasLabel(languageBin, new PixelVect2(0, 0), Translator.Get("Select language"), styles.labelFont);

        // The buttons get their own bin, so OnLanguageSelected can walk languageButtonBin.children
        // as radio buttons only.
        languageButtonBin = Nano.Bin(languageBin, new PixelRect(0, 0, 300, 400));

        // The first button sits at y 25, below the heading, and each next one is
        // buttonStyle.height + 3 lower. With a height of 20 the rows fall at 25, 48 and 71.
        int y = 25;
        foreach (Translator.Language language in System.Enum.GetValues(typeof(Translator.Language)))
        {
            NanoRadioButton languageButton = Nano.RadioButton(
                languageButtonBin, new PixelRect(0, y, 100, buttonStyle.height), buttonStyle, Helpers.Text.Truncate(language.ToString(), 30));

            languageButton.BindActivationEvent(new NanoAction(OnLanguageSelected));

            y += buttonStyle.height + 3;

            if (Translator.language == language)
            {
                languageButton.SetAsActivated();
            }
        }

        window.Hide();
    }

    public PixelRect rect
    {
        set
        {
            this.window.SetRect(
                value.x,
                value.y,
                value.width,
                value.height
            );
        }
    }

    /// <summary>
    /// New buttons are created at (0, 0), and only UpdateLayout stacks them, so callers run it
    /// after adding. A click calls the soundfield's own Open method.
    /// </summary>
    private void AddSoundfieldButton(Soundfield soundfield)
    {
        NanoRadioButton button = Nano.RadioButton(
            openFieldButtonBin, new PixelRect(0, 0, 200, buttonStyle.height), buttonStyle, Helpers.Text.Truncate(Helpers.Text.ASCIIToUTF8(soundfield.title), 30));

        buttonLookup.Add(soundfield, button);

        button.BindActivationEvent(new NanoAction(soundfield.Open));
        button.SetAsDeactivated();
    }

    /// <summary>
    /// Marks the button of a soundfield that StudioManager has just opened.
    /// </summary>
    public void SetAsOpened(Soundfield soundfield)
    {
        NanoRadioButton button = buttonLookup[soundfield];
        button.SetAsActivated();
    }

    public void OnSoundfieldAdded(Soundfield soundfield)
    {
        AddSoundfieldButton(soundfield);
        UpdateLayout();
    }

    public void OnSoundfieldDeleted(Soundfield soundfield)
    {
        NanoRadioButton button = buttonLookup[soundfield];
        // Nano.Forget drops the widget, then the entry is removed and the remaining buttons are
        // restacked.
        Nano.Forget(button);
        buttonLookup.Remove(soundfield);
        UpdateLayout();
    }

    public void OnSoundfieldRenamed(Soundfield soundfield)
    {
        NanoRadioButton button = buttonLookup[soundfield];
        // Only the label text changes; the key is the same Soundfield object, so no re-keying is
        // needed.
        button.defaultLabel.text = Helpers.Text.Truncate(Helpers.Text.ASCIIToUTF8(soundfield.title), 30);
    }

    public void UpdateLayout()
    {
        int[] paddings = new int[4];
        // Zero padding on all four sides, with 3 pixels between buttons.
        openFieldButtonBin.LayoutVertically(paddings, 3);
        openFieldButtonBin.FitToContent();
        window.FitScrollBar();
        // Resets the scroll to the top after the content height changes.
        window.ScrollToPosition(0);
    }

    public void Show() { window.Show(); }
    public void Hide() { window.Hide(); }

    public void OnLanguageSelected()
    {
        // Takes the first activated button it finds and stops there.
        foreach(NanoRadioButton button in languageButtonBin.children)
        {
            if(button.isActivated)
            {
                Translator.Language language = (Translator.Language)System.Enum.Parse(typeof(Translator.Language), button.defaultLabel.text);
                Translator.language = language;
                break;
            }
        }

        // Labels were translated once at construction, so the new language shows only after a
        // restart, whatever was picked.
        StudioManager.studio.DisplayFeedbackDialog(
            Translator.Get("Restart the application"),
            Translator.Get("Please restart the application to apply the selected language."));
    }
}
