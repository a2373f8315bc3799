using UnityEngine;

public class MainCameraScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // orthographicSize is half the view height, so 1024·h/w fixes the half-width at 1024 on
        // any aspect. 1920×1080 gives 576.
        var size = ( 1024.0f / Screen.width ) * Screen.height;
        Camera thisCam = GetComponent<Camera> ();
        Debug.Log ( "Camero size will be: " + size );
        thisCam.orthographicSize = size;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
