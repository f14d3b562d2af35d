/*
 * Shows short title-and-body notifications one at a time. Display starts a fade-in, hold and
 * fade-out coroutine, or queues the message when a popup is already showing or the studio is
 * locked. Each finished popup pulls the next message from the queue, and OnStudioUnlock restarts
 * the chain after a lock. Reposition centres the box on the map area.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StudioNotificationPopup
{
    private const float DISPLAY_DURATION = 3.5f;
    private const float FADE_IN_DURATION = 0.1f;
    private const float FADE_OUT_DURATION = 0.2f;

    private NanoBox backgroundBox;
    private NanoLabel titleLabel;
    private NanoLabel bodyLabel;

    private struct Message
    {
        public string titleText;
        public string bodyText;
        public Message(string titleText, string bodyText)
        {
            this.titleText = titleText;
            this.bodyText = bodyText;
        }
    }

    private int width = 280;
    private int height = 100;
    private int padding = 20;

    private bool _isDisplaying;

    /// <summary>
    /// A Queue, so held messages come out in arrival order.
    /// </summary>
    private Queue<Message> messageQueue;

    public StudioNotificationPopup()
    {
        // Reads the styles from the StudioStyles object found in the scene.
        StudioStyles styles = Object.FindObjectOfType(typeof(StudioStyles)) as StudioStyles;

        // Centred on the whole screen until Reposition moves it.
        backgroundBox = Nano.Box(
           new PixelRect(Nano.width * 0.5f - width * 0.5f, Nano.height * 0.5f - height * 0.5f, width, height),
           styles.dialogBoxStyle);

        titleLabel = Nano.Label(backgroundBox, new PixelVect2(padding, padding), "Title", styles.labelFont);
        bodyLabel = Nano.Label(backgroundBox, new PixelVect2(padding, 45), "Body text");
        bodyLabel.wrap = true;
        // The body wraps at 280 − 2 × 20 = 240 pixels.
        bodyLabel.targetWidth = width - padding * 2;

        messageQueue = new Queue<Message>();

        backgroundBox.Hide();
    }

    public bool isDisplaying { get { return _isDisplaying; } }

    public void Display(string titleText, string bodyText)
    {
        if (_isDisplaying || StudioManager.studio.isLocked)
        {
            messageQueue.Enqueue(new Message(titleText, bodyText));
            return;
        }

        Nano.mono.StartCoroutine(DisplayCoroutine(titleText, bodyText));
    }

    private IEnumerator DisplayCoroutine(string titleText, string bodyText)
    {
        // Set before the first yield, so any Display call that arrives while this popup runs is
        // queued.
        _isDisplaying = true;

        // Any yielded value that is not a yield instruction makes Unity wait one frame.
        yield return 1;

        titleLabel.text = titleText;
        bodyLabel.text = bodyText;

        backgroundBox.Show();

        Timer fadeTimer = new Timer(FADE_IN_DURATION);
        fadeTimer.Start();

        while (!fadeTimer.isFinished)
        {
            // The timer's interpolator becomes the alpha of all three elements.
            Color tint = new Color(1.0f, 1.0f, 1.0f, fadeTimer.interpolator);
            backgroundBox.tint = tint;
            titleLabel.tint = tint;
            bodyLabel.tint = tint;

            yield return 0;
        }

        yield return new WaitForSeconds(DISPLAY_DURATION);

        // The same timer is reused for the shorter fade-out.
        fadeTimer.duration = FADE_OUT_DURATION;
        fadeTimer.Start();

        while (!fadeTimer.isFinished)
        {
            Color tint = new Color(1.0f, 1.0f, 1.0f, 1.0f - fadeTimer.interpolator);
            backgroundBox.tint = tint;
            titleLabel.tint = tint;
            bodyLabel.tint = tint;

            yield return 0;
        }

        // Restores full opacity after the fade-out has left everything transparent.
        backgroundBox.tint = Color.white;
        titleLabel.tint = Color.white;
        bodyLabel.tint = Color.white;

        backgroundBox.Hide();

        _isDisplaying = false;

        if (messageQueue.Count > 0)
        {
            Message message = messageQueue.Dequeue();
            // Display can queue this message again if the studio is locked; OnStudioUnlock then
            // picks it up.
            Display(message.titleText, message.bodyText);
        }
    }

    public void OnStudioUnlock()
    {
        // Starts only one message; the rest follow through the chain at the end of each coroutine.
        if(messageQueue.Count > 0)
        {
            Message message = messageQueue.Dequeue();
            Display(message.titleText, message.bodyText);
        }
    }

    public void Reposition(PixelRect mapRect)
    {
        backgroundBox.SetRect(new PixelRect(
           mapRect.x + mapRect.width * 0.5f - width * 0.5f,
           mapRect.y + mapRect.height * 0.5f - height * 0.5f,
           width,
           height));
    }

    /// <summary>
    /// Hides the box without stopping a running coroutine, so _isDisplaying stays true until that
    /// coroutine ends.
    /// </summary>
    public void HideImmediately() { backgroundBox.Hide(); }
}
