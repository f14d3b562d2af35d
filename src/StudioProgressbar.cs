/*
 * Dark overlay with a white track and a blue bar. The progress setter sets a target, and Update
 * eases the drawn width toward it each frame. Show locks the studio, and Hide unlocks it only when
 * the studio exists and has at least one soundfield.
 */
using UnityEngine;

public class StudioProgressbar : NanoImage
{
    private NanoImage progressBackground;
    private NanoImage progressBar;

    private float targetProgress;
    private float fakedProgress;

    public StudioProgressbar(NanoBin parent, PixelRect relativeRect, StudioStyles styles) :
    base(parent, relativeRect, styles.blackOverlayStyle)
    {
        progressBackground = Nano.Image( this, new PixelRect(20, 40, relativeRect.width-40, 10), styles.whiteStyle);
        progressBar = Nano.Image( this, new PixelRect(20, 40, 0, 10), styles.blueStyle);
        // Puts the bar one depth step above the track.
        progressBar.depth++;

        Nano.Label(this, new PixelVect2(20, 15), Translator.Get("Updating") + "...", styles.labelFont);

        Hide();
    }

    public float progress
    {
        set
        {
            targetProgress = value;

            // A reset to zero jumps straight back instead of easing down.
            if(value == 0.0f)
            {
                fakedProgress = 0.0f;
            }
        }
    }

    public override bool Update()
    {
        if (!_interactive || isHidden) return false;

        // Closes a deltaTime × 4 share of the gap each frame. At 60 fps that is about 0.067, so
        // going from 0 toward 1 shows 0.067 after one frame.
        fakedProgress = Mathf.Lerp(fakedProgress, targetProgress, Time.deltaTime * 4.0f);
        // With a 400-wide overlay the track is 360 pixels wide, so a progress of 0.5 draws 180
        // pixels.
        progressBar.width = (int)(fakedProgress * progressBackground.width);

        return false;
    }

    public override void Show()
    {
        _isHidden = false;

        foreach (NanoBin childBin in children)
        {
            childBin.Show();
        }

        foreach (NanoLabel label in _labels)
        {
            label.Show();
        }

        StudioManager.studio.Lock();
    }

    public override void Hide()
    {
        _isHidden = true;

        foreach (NanoBin childBin in children)
        {
            childBin.Hide();
        }

        foreach (NanoLabel label in _labels)
        {
            label.Hide();
        }

        // StudioManager.studio is null until the Studio constructor returns. With zero soundfields
        // the studio stays locked.
        if(StudioManager.studio != null && StudioManager.workspace.soundfields.Count > 0)
        {
            StudioManager.studio.Unlock();
        }
    }
}
