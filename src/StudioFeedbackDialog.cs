/*
 * Shows a single modal message box with an OK button and locks the studio while it is visible.
 * Messages sent while one is showing wait in a queue and appear one by one on each OK press. The
 * studio is unlocked only after the queue is empty, and only if the unlock flag is set. Replaying
 * a queued message goes through the two-argument overload, which sets that flag back to true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StudioFeedbackDialog {

	// class for holding our queue
	struct Message {
		public string titleText;
		public string bodyText;
		public Message(string titleText,string bodyText) {
			this.titleText = titleText;
			this.bodyText = bodyText;
		}
	}

	private NanoBox backgroundBox;
	private NanoLabel titleLabel;
	private NanoLabel bodyLabel;

	private bool _isDisplaying;
	/// <summary>
	/// A Queue, so pending messages come back in the order they came.
	/// </summary>
	private Queue<Message> messageQueue;

	/// <summary>
	/// Pixel sizes; the OK button ends up at x = 320-65 = 255 inside the box, and body text wraps
	/// at 320-40 = 280.
	/// </summary>
	private int width = 320;
	private int height = 160;
	private int padding = 20;

	private bool unlockGranted;

	public StudioFeedbackDialog ()
	{
		StudioStyles styles = Object.FindObjectOfType(typeof(StudioStyles)) as StudioStyles;

		// Centered on the whole Nano screen until Reposition moves it over the map.
		backgroundBox = Nano.Box(
			new PixelRect(Nano.width*0.5f - width * 0.5f,
			              Nano.height*0.5f - height * 0.5f,
			              width,height),
			styles.dialogBoxStyle);
		NanoButton okButton = Nano.Button(backgroundBox,
		                                  new PixelRect(width - (45+padding),height - (16+styles.buttonSmallLongStyle.height),45,styles.buttonSmallLongStyle.height),
		                                  styles.buttonSmallLongStyle,"OK",
		                                  styles.tinyFont,
		                                  true);

		titleLabel = Nano.Label(backgroundBox,new PixelVect2(padding,padding),"Title",styles.labelFont);
		bodyLabel = Nano.Label(backgroundBox,new PixelVect2(padding,45),"Body text");
		bodyLabel.wrap = true;
		bodyLabel.targetWidth = width - (padding*2);

		messageQueue = new Queue<Message>();

		okButton.BindUpEvent(OnOKButtonReleased);

		backgroundBox.Hide();
	}

	public bool isDisplaying{get{return _isDisplaying;}}
	
	public void Display(string titleText,string bodyText,bool unlockOnPressed) {

		// Overwritten even when the message is only queued.
		unlockGranted = unlockOnPressed;

		if(_isDisplaying) {
			messageQueue.Enqueue(new Message(titleText,bodyText));
		}else{

			_isDisplaying = true;

			titleLabel.text = titleText;
			bodyLabel.text = bodyText;

			backgroundBox.Show();

			// Locking is skipped when no studio exists yet.
			if(StudioManager.studio != null) {
				StudioManager.studio.Lock();
			}
		}
	}

	public void Display(string titleText,string bodyText) {

		Display(titleText,bodyText,true);

	}

	private void OnOKButtonReleased() {
		backgroundBox.Hide();
		_isDisplaying = false;
		if(messageQueue.Count > 0) {
			Message newMessage = messageQueue.Dequeue();
			Display(newMessage.titleText,newMessage.bodyText);
		}else{ // Unlock studio ( only if the dialog went all the way through
			if(unlockGranted && StudioManager.studio != null) {
				StudioManager.studio.Unlock();
			}
		}
	}

	public void Hide() {
		// Hides the box only; the queue and the displaying flag are left as they are.
		backgroundBox.Hide();
	}

	// reposition based on map rect size
	public void Reposition(PixelRect mapRect) {
		// For example, a map rect at x 100 and width 600 puts the box at x = 100+300-160 = 240.
		backgroundBox.SetRect(
			new PixelRect(mapRect.x + mapRect.width*0.5f - width*0.5f,
			              mapRect.y + mapRect.height*0.5f - height*0.5f,
			              width,height));
	}
}
