/*
 * Sets the target frame rate from DataBundle and draws a debug line at the top center of the
 * screen. The line shows smoothed frame time, frame rate and some render settings.
 */
using UnityEngine;

public class Framegood : MonoBehaviour {
  private float deltaTime = 0.0f;

  void Awake() {
      Application.targetFrameRate = DataBundle.FrmaeMenu;
  }
	// Use this for initialization
	void Start ()
  {}
	
	// Update is called once per frame
	void Update ()
  {
    // Exponential average: each frame moves 10% of the way toward the latest delta. At a steady 60
    // fps the label reads 16.7 ms (60 fps).
    deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
  }

  void OnGUI()
  {
    GUIStyle style = GUI.skin.GetStyle("Label");
    style.alignment = TextAnchor.MiddleLeft;
    style.fontSize = Screen.height / 30;

    int w = Screen.width / 2, h = Screen.height * 1 / 10;

    Rect rect = new Rect(Screen.width/2 - w/2, 0, w, h);
    float msec = deltaTime * 1000.0f;
    float fps = 1.0f / deltaTime;

    //  test text.
    string text = string.Format("{0:0.0} ms ({1:0.} fps) AT:{2:0.} SH:{3:0.} DF:{4:0.}", msec, fps, QualitySettings.antiAliasing, VideoMediaPlayer.instance.ShaderDistortion, DataBundle.drift); 
    GUI.Label(rect, text, style);
  }
}
