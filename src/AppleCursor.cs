/*
 * Draws a 32-pixel cursor image that follows the mouse, with one Nano style built per texture.
 * ChangeState picks a style by the enum's index, so textures must follow State's order and hold an
 * entry for each state used.
 */
using UnityEngine;

public class AppleCursor : MonoBehaviour 
{
	public enum State 
	{
		Arrow,
		Pointer,
		OpenHand,
		ClosedHand,
	}
	
	public State state = State.Arrow;
	public Texture2D[] textures;
	
	private NanoStyle[] nanoStyles;
	private NanoImage cursorImage;
	
	
	void Awake () 
	{
		nanoStyles = new NanoStyle[textures.Length];
		
		for(int i = 0; i < nanoStyles.Length; i++)
		{
			nanoStyles[i] = Nano.AtlasStyle(textures[i]);
		}
		
		cursorImage = Nano.Image(new PixelRect(0, 0, 32, 32), nanoStyles[0]);
		cursorImage.depth = 10;
	}
  
    void Update () 
	{
		cursorImage.x = Nano.mouse.x - 12;
		cursorImage.y = Nano.mouse.y - 11;
    }
	
	public void ChangeState(State state)
	{
		this.state = state;
		cursorImage.style = nanoStyles[(int)state];
	}
	
	public void Hide()
	{
		cursorImage.Hide();
	}
	
	public void Show()
	{
		cursorImage.Show();
	}
}
