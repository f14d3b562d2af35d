/*
 * Downloads an XML document over HTTP and shows the progress and then the text with GUILayout
 * labels.
 */
using UnityEngine;
using System.Collections;

public class WWWXMLTEST : MonoBehaviour {
	
    private float progress;
    private string xml;
    
    IEnumerator Start() {
        WWW download = new WWW("http://soundfields.example/lydfelt/soundfields.xml");
		while (!download.isDone) {
            // Progress is copied each frame so OnGUI can show it while the download runs.
            progress = download.progress;
            yield return 0;
        }
		
        // xml stays unset until the download completes.
        xml = download.text;
    }
    
    void OnGUI() {
        GUILayout.Label(progress.ToString());
		
		GUILayout.Label(xml);
    }
}
