/*
 * Compares two ways to get a wrapped Nano label from the same long text in bodyFont. One passes
 * wrap and a width of 100 to Label when the label is built. The other builds the label, then sets
 * wrap and a targetWidth of 200 afterwards. Debug mode is switched on first, and both labels'
 * rectangles are logged so the results can be compared.
 */
using UnityEngine;

public class NanoWrappingLabelsTest : MonoBehaviour {
	public Font bodyFont;
	
	NanoLabel label2;
	
	// Use this for initialization
	void Start () {
		Nano.debug = true;
		bool wrap = true;
		int width = 100;
		NanoLabel label = Nano.Label(new PixelVect2(20,20), "Lydfelt er et gratis software-værktøj til at designe visuelle soundscapes. Det bliver brugt i en række workshops primært for folkeskoleelever i 5.-6. klasse og opfordrer unge til at bruge computeren kreativt. Vi ønsker at udbrede kendskabet til musik i en bredere forstand, navnligt til genren soundscapes og til cinematiske lydkollager i computerspil.", wrap, width, bodyFont);
		// The first label's absolute rectangle is logged once, right after creation.
		Debug.Log(label.absoluteRect);
		
		label2 = Nano.Label(new PixelVect2(300,20), "Lydfelt er et gratis software-værktøj til at designe visuelle soundscapes. Det bliver brugt i en række workshops primært for folkeskoleelever i 5.-6. klasse og opfordrer unge til at bruge computeren kreativt. Vi ønsker at udbrede kendskabet til musik i en bredere forstand, navnligt til genren soundscapes og til cinematiske lydkollager i computerspil.", bodyFont);
		label2.wrap = true;
		label2.targetWidth = 200;
	}
	
	// Update is called once per frame
	void Update () {
		// The second label's rect is logged every frame, so changes after wrap and targetWidth
		// were set can be watched.
		Debug.Log(label2.rect);
	}
}
