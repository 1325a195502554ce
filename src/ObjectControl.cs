using UnityEngine;

// Shows and hides the scene's groups by name (HideObject, ShowObject, HideAll on Control); MenuOn and
// MenuOff show and hide the player's menu. A hidden group keeps running at zero scale, so the
// scripts still find what is inside it.
public class ObjectControl : MonoBehaviour
{
	public GameObject[] Groups;

	GameObject Group(string name)
	{
		foreach (GameObject go in Groups)
			if (go.name == name)
				return go;
		return null;
	}

	void HideObject(string name)
	{
		GameObject go = Group(name);
		if (go != null)
			go.transform.localScale = Vector3.zero;
	}

	void ShowObject(string name)
	{
		GameObject go = Group(name);
		if (go == null)
			return;
		go.SetActive(true);
		go.transform.localScale = Vector3.one;
	}

	void HideAll()
	{
		foreach (GameObject go in Groups)
			go.transform.localScale = Vector3.zero;
	}

	void MenuOn()
	{
		ShowObject("PlayerMenu");
	}

	void MenuOff()
	{
		HideObject("PlayerMenu");
	}
}
