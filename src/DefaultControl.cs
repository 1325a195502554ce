/*
 * Keeps a table of renderers for on-screen setting controls and dims or restores them by a short
 * code name. Start finds each control object by name and stores its renderer at a fixed slot from
 * 3 to 27. DefaultHideObject and DefaultShowObject map the same four-character codes onto those
 * slots. Hiding sets the material to half-transparent white and flags the slot in the static
 * isIMGDefault array, and showing restores opaque white and clears the flag. Start must run before
 * either method, because it creates the arrays and colors they use.
 */
using UnityEngine;

public class DefaultControl : MonoBehaviour
{
    //Color variale
    int ControlNum;
    int i;
    /// <summary>
    /// Indexed by the same slot numbers as ControlRenderer, and true while that control is shown
    /// dimmed. It is static, so other classes can read it without a reference to this component.
    /// </summary>
    public static bool[] isIMGDefault;
    Renderer[] ControlRenderer;
    /// <summary>
    /// White with alpha 0.5, built in Start from originColor. Both colors are static, so every
    /// instance of this component shares them.
    /// </summary>
    public static Color halfColor;
    public static Color originColor;

    // Use this for initialization
    void Start()
	{
        originColor = Color.white;
        halfColor = originColor;
        halfColor.a = 0.5f;
        // Both arrays have 30 slots, but only slots 3 through 27 are filled. The other slots stay
        // null in ControlRenderer and false in isIMGDefault.
        ControlRenderer = new Renderer[30];
        isIMGDefault = new bool[30];
        // GameObject.Find returns only active objects, so each named control must exist and be
        // active when Start runs. If one is missing, GetComponent is called on null and throws.
        ControlRenderer[3] = GameObject.Find("LockScreen").GetComponent<Renderer>();
        ControlRenderer[4] = GameObject.Find("LowQuality").GetComponent<Renderer>();
        ControlRenderer[5] = GameObject.Find("MiddleQuality").GetComponent<Renderer>();
        ControlRenderer[6] = GameObject.Find("HighQuality").GetComponent<Renderer>();
        ControlRenderer[7] = GameObject.Find("HDQuality").GetComponent<Renderer>();
        ControlRenderer[8] = GameObject.Find("ScreenPlane").GetComponent<Renderer>();
        ControlRenderer[9] = GameObject.Find("ScreenCinema").GetComponent<Renderer>();
        ControlRenderer[10] = GameObject.Find("Screen180").GetComponent<Renderer>();
        ControlRenderer[11] = GameObject.Find("Screen360").GetComponent<Renderer>();
        ControlRenderer[12] = GameObject.Find("ScreenNormal").GetComponent<Renderer>();
        ControlRenderer[13] = GameObject.Find("ScreenLR").GetComponent<Renderer>();
        ControlRenderer[14] = GameObject.Find("ScreenUD").GetComponent<Renderer>();
        ControlRenderer[15] = GameObject.Find("ScreenReverseLR").GetComponent<Renderer>();
        ControlRenderer[16] = GameObject.Find("ScreenReverseUD").GetComponent<Renderer>();
        ControlRenderer[17] = GameObject.Find("ScreenRate0").GetComponent<Renderer>();
        ControlRenderer[18] = GameObject.Find("ScreenRate1").GetComponent<Renderer>();
        ControlRenderer[19] = GameObject.Find("ScreenRate2").GetComponent<Renderer>();
        ControlRenderer[20] = GameObject.Find("ScreenRate3").GetComponent<Renderer>();
        ControlRenderer[21] = GameObject.Find("ScaleNowBar").GetComponent<Renderer>();
        ControlRenderer[22] = GameObject.Find("ScaleTargetButton").GetComponent<Renderer>();
        ControlRenderer[23] = GameObject.Find("SubtitleOnOff").GetComponent<Renderer>();
        ControlRenderer[24] = GameObject.Find("SubtitleBold").GetComponent<Renderer>();
        ControlRenderer[25] = GameObject.Find("SubtitleScale1").GetComponent<Renderer>();
        ControlRenderer[26] = GameObject.Find("SubtitleScale2").GetComponent<Renderer>();
        ControlRenderer[27] = GameObject.Find("SubtitleScale3").GetComponent<Renderer>();
        for (i = 0; i < 30; i++)
		{
			isIMGDefault[i] = false;
		}
	}
	
	/// <summary>
	/// Maps a code to its slot (for example "S360" goes to 11), then marks that slot dimmed and
	/// sets its material color to halfColor. Keep, Like and Down return before any state changes.
	/// Reading Renderer.material gives that renderer its own material instance, so other objects
	/// that share the material are not dimmed.
	/// </summary>
	void DefaultHideObject(string _ObjectName)
	{
		switch (_ObjectName)
		{
		case "Keep":
			return;
		case "Like":
			return;
		case "Down":
			return;
		case "Lock":
			ControlNum = 3;
			break;
		case "LoQu":
			ControlNum = 4;
			break;
		case "MiQu":
			ControlNum = 5;
			break;
		case "HiQu":
			ControlNum = 6;
			break;
		case "HDQu":
			ControlNum = 7;
			break;
		case "SPla":
			ControlNum = 8;
			break;
		case "SCin":
			ControlNum = 9;
			break;
		case "S180":
			ControlNum = 10;
			break;
		case "S360":
			ControlNum = 11;
			break;
		case "ScNo":
			ControlNum = 12;
			break;
		case "ScLR":
			ControlNum = 13;
			break;
		case "ScUD":
			ControlNum = 14;
			break;
		case "ReLR":
			ControlNum = 15;
			break;
		case "ReUD":
			ControlNum = 16;
			break;
		case "ScR0":
			ControlNum = 17;
			break;
		case "ScR1":
			ControlNum = 18;
			break;
		case "ScR2":
			ControlNum = 19;
			break;
		case "ScR3":
			ControlNum = 20;
			break;
		case "ScNB":
			ControlNum = 21;
			break;
		case "ScTB":
			ControlNum = 22;
			break;
		case "STOF":
			ControlNum = 23;
			break;
		case "Bold":
			ControlNum = 24;
			break;
		case "STS1":
			ControlNum = 25;
			break;
		case "STS2":
			ControlNum = 26;
			break;
		case "STS3":
			ControlNum = 27;
			break;
		}
		isIMGDefault[ControlNum] = true;
		ControlRenderer[ControlNum].material.color = halfColor;
	}
	/// <summary>
	/// Uses the same code-to-slot table as DefaultHideObject, so both switches must be changed
	/// together when a control is added. It clears the flag and restores originColor.
	/// </summary>
	void DefaultShowObject(string _ObjectName)
	{
		switch (_ObjectName)
		{
		case "Keep":
			return;
		case "Like":
			return;
		case "Down":
			return;
		case "Lock":
			ControlNum = 3;
			break;
		case "LoQu":
			ControlNum = 4;
			break;
		case "MiQu":
			ControlNum = 5;
			break;
		case "HiQu":
			ControlNum = 6;
			break;
		case "HDQu":
			ControlNum = 7;
			break;
		case "SPla":
			ControlNum = 8;
			break;
		case "SCin":
			ControlNum = 9;
			break;
		case "S180":
			ControlNum = 10;
			break;
		case "S360":
			ControlNum = 11;
			break;
		case "ScNo":
			ControlNum = 12;
			break;
		case "ScLR":
			ControlNum = 13;
			break;
		case "ScUD":
			ControlNum = 14;
			break;
		case "ReLR":
			ControlNum = 15;
			break;
		case "ReUD":
			ControlNum = 16;
			break;
		case "ScR0":
			ControlNum = 17;
			break;
		case "ScR1":
			ControlNum = 18;
			break;
		case "ScR2":
			ControlNum = 19;
			break;
		case "ScR3":
			ControlNum = 20;
			break;
		case "ScNB":
			ControlNum = 21;
			break;
		case "ScTB":
			ControlNum = 22;
			break;
		case "STOF":
			ControlNum = 23;
			break;
		case "Bold":
			ControlNum = 24;
			break;
		case "STS1":
			ControlNum = 25;
			break;
		case "STS2":
			ControlNum = 26;
			break;
		case "STS3":
			ControlNum = 27;
			break;
		}
		isIMGDefault[ControlNum] = false;
		ControlRenderer[ControlNum].material.color = originColor;
	}
}
