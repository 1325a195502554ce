/*
 * Drives a modal yes/no dialog. SetOpen fills three text lines and the localized button labels and
 * stores one callback for each answer. The EyeButton components on the yes and no objects then
 * call onYes or onNo. Either answer deactivates the dialog and tells csStickState the popup is
 * gone before running the stored callback.
 */
using UnityEngine;

public class DialogBox : MonoBehaviour
{
  public SpriteRenderer bg;
  public TextMesh text1;
  public TextMesh text2;
  public TextMesh text3;

  public GameObject yesBG;
  public GameObject noBG;
  public GameObject yes;
  public GameObject no;

  private EyeButton.callback mCallbackYes;
  private EyeButton.callback mCallbackNo;
  public csStickState m_ComStickState;

  // Use this for initialization
  void Start ()
  {
    // The texts and button backgrounds draw one layer above the panel, and the button labels draw
    // two above it, so nothing is hidden behind the background.
    text1.GetComponent<Renderer>().sortingOrder = bg.sortingOrder + 1;
    text2.GetComponent<Renderer>().sortingOrder = bg.sortingOrder + 1;
    text3.GetComponent<Renderer>().sortingOrder = bg.sortingOrder + 1;
    yesBG.GetComponent<Renderer>().sortingOrder = bg.sortingOrder + 1;
    noBG.GetComponent<Renderer>().sortingOrder = bg.sortingOrder + 1;
    yes.GetComponent<Renderer>().sortingOrder = bg.sortingOrder + 2;
    no.GetComponent<Renderer>().sortingOrder = bg.sortingOrder + 2;
    yes.GetComponent<EyeButton>().SetDelegate(this.onYes);
    no.GetComponent<EyeButton>().SetDelegate(this.onNo);

  }

  private void onYes()
  {
    if (gameObject.activeSelf)
    {
      m_ComStickState.ShowPopup(false);
    }
       
    gameObject.SetActive(false);
    if (mCallbackYes != null)
    {
      mCallbackYes();
      // Cleared after use, so a later press without a new SetOpen runs nothing.
      mCallbackYes = null;
    }
  }

  private void onNo()
  {
    if (gameObject.activeSelf)
    {
      m_ComStickState.ShowPopup(false);
    }
    
    gameObject.SetActive(false);
    if (mCallbackNo != null)
    {
      mCallbackNo();
      mCallbackNo = null;
    }
  }

  public void SetOpen(EyeButton.callback YesCB, EyeButton.callback NoCB, string t1, string t2, string t3)
  {
    m_ComStickState.ShowPopup(true);
    mCallbackYes = YesCB;
    mCallbackNo = NoCB;
    text1.text = t1;
    text2.text = t2;
    text3.text = t3;

    yes.GetComponent<TextMesh>().text = LanguageChange.instance.LookupByIndex("49");
    no.GetComponent<TextMesh>().text = LanguageChange.instance.LookupByIndex("48");
  }

  /// <summary>
  /// Only reports the popup as closed to csStickState. It neither deactivates the dialog nor clears
  /// the stored callbacks.
  /// </summary>
  public void SetClose()
  {
    if (gameObject.activeSelf)
    {
      m_ComStickState.ShowPopup(false);
    }
  }
}
