using UnityEngine;

/// <summary>
/// Shows one sprite from array, and the owner chooses which one through frame.
/// </summary>
public class MultiFrame : MonoBehaviour {
	
	public Sprite[] array;
	public int frame;

	// Use this for initialization
	void Start () {
		GetComponent<SpriteRenderer>().sprite = array[0];
	}
	
	// Update is called once per frame
	void Update () {
		// frame has no bounds check: it must stay within array, and array must not be empty.
		GetComponent<SpriteRenderer>().sprite = array[frame];
	}

	public void SetFrame(int f)
	{
		frame = f;
	}
}
