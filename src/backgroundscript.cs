/*
 * Scrolls two background layers sideways at different speeds and wraps each tile to the far end
 * once it moves out of range, giving it a new random frame. There are three front tiles 1024 apart
 * and four middle tiles 682.667 apart, and the middle layer moves at two thirds of the front
 * speed. The same object plays the music, reading its volume from Settings whenever it starts or
 * resumes. Pause stops both the scrolling and the music.
 */
using UnityEngine;

public class backgroundscript : MonoBehaviour {
	
	private GameObject[] frontTile;
	public GameObject tilePrefab;
	
	private GameObject[] midTile;
	public GameObject midtileprefab;

	/// <summary>
	/// Front layer speed in units per second; deltaX2 is the middle layer's. Start resets both to
	/// 0.
	/// </summary>
	private int deltaX3 = 360;
	private int deltaX2 = 240;

	private bool paused;
	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
		// With vSync off, targetFrameRate takes effect.
		QualitySettings.vSyncCount = 0;
		frontTile = new GameObject[3];
		midTile = new GameObject[4];
		// For example, 1024 by 768 gives -768, and y then becomes 71.
		float top = ((-1024)/(float)Screen.width)*Screen.height;

		float y = top + 199f + 640f;

		frontTile[0] = (GameObject)Instantiate(tilePrefab, new Vector3(-1024f, y, 0.0f), Quaternion.identity);
		frontTile[0].GetComponentInChildren<MultiFrame>().SetFrame((int)(Random.value*8));
		
		frontTile[1] = (GameObject)Instantiate(tilePrefab, new Vector3(0f, y, 0.0f), Quaternion.identity);
		frontTile[1].GetComponentInChildren<MultiFrame>().SetFrame((int)(Random.value*8));
		
		frontTile[2] = (GameObject)Instantiate(tilePrefab,  new Vector3(1024f, y, 0.0f), Quaternion.identity);
		frontTile[2].GetComponentInChildren<MultiFrame>().SetFrame((int)(Random.value*8));
		

		float midy = top + 199f + 539.946f + 200f;

		midTile[0] = (GameObject)Instantiate(midtileprefab, new Vector3(-1365.333333f, midy, 0f), Quaternion.identity);
		midTile[0].GetComponentInChildren<MultiFrame>().SetFrame((int)(Random.value*8));

		midTile[1] = (GameObject)Instantiate(midtileprefab, new Vector3(-682.6666f, midy, 0f), Quaternion.identity);
		midTile[1].GetComponentInChildren<MultiFrame>().SetFrame((int)(Random.value*8));

		midTile[2] = (GameObject)Instantiate(midtileprefab, new Vector3(0f, midy, 0f), Quaternion.identity);
		midTile[2].GetComponentInChildren<MultiFrame>().SetFrame((int)(Random.value*8));

		midTile[3] = (GameObject)Instantiate(midtileprefab, new Vector3(682.6666f, midy, 0f), Quaternion.identity);
		midTile[3].GetComponentInChildren<MultiFrame>().SetFrame((int)(Random.value*8));

		// The background starts stationary.
		SetDeltaX(0);
	}

	public void StartMusic() {
		GetComponent<AudioSource>().volume = Settings.GetInstance().GetMusicVolume();
		GetComponent<AudioSource>().Play();
	}

	// now stop the thang
	public void StopMusic() {
		GetComponent<AudioSource>().volume = Settings.GetInstance().GetMusicVolume();
		GetComponent<AudioSource>().Stop();
	}

	public void Pause() {
		paused = true;
		GetComponent<AudioSource>().Pause();
	}
	
	public void Resume() {
		GetComponent<AudioSource>().volume = Settings.GetInstance().GetMusicVolume();
		GetComponent<AudioSource>().Play();
		paused = false;
	}

	public void SetDeltaX(int d) {
		deltaX3 = d;
		// Integer division truncates toward zero, so 100 gives 66 and -100 gives -66.
		deltaX2 = d*2/3;
	}

	public int GetDeltaX() {
		return deltaX3;
	}
	// Update is called once per frame
	void Update () {

		if(!paused) {
			
			Vector3 vec = new Vector3(deltaX3,0,0);
			
			// 3072 is the width of all three front tiles. A tile at -1540 jumps to 1532, behind
			// the rightmost one.
			Vector3 shiftvec = new Vector3(1024*3f,0.0f,0.0f);
			
			for (int i =0;i<3;i++) {
				frontTile[i].transform.Translate(vec*Time.deltaTime);
				if (frontTile[i].transform.position.x<-1536) {
					frontTile[i].GetComponentInChildren<MultiFrame>().SetFrame((int)(Random.value*8));
					frontTile[i].transform.Translate(shiftvec);
				}
			}
			
			// Mirror pass for a positive speed.
			shiftvec = new Vector3(-1024*3,0.0f,0.0f);
			for(int i=0;i<3;i++) {
				if(frontTile[i].transform.position.x > 1536) {
					frontTile[i].GetComponentInChildren<MultiFrame>().SetFrame((int)(Random.value*8));
					frontTile[i].transform.Translate(shiftvec);
				}
			}
			
			// same for midtile
			
			vec = new Vector3(deltaX2,0,0);
			
			// Four middle tiles of 682.667 each make 2730.667.
			shiftvec = new Vector3(2730.6667f,0.0f,0.0f);
			
			for (int i =0;i<4;i++) {
				midTile[i].transform.Translate(vec*Time.deltaTime);
				// The limit is two middle-tile widths from centre.
				if (midTile[i].transform.position.x<-1365.333333333) {
					midTile[i].GetComponentInChildren<MultiFrame>().SetFrame((int)(Random.value*8));
					midTile[i].transform.Translate(shiftvec);
				}
			}
			
			shiftvec = new Vector3(-2730.6667f,0.0f,0.0f);
			for(int i=0;i<4;i++) {
				if(midTile[i].transform.position.x > 1365.333333333) {
					midTile[i].GetComponentInChildren<MultiFrame>().SetFrame((int)(Random.value*8));
					midTile[i].transform.Translate(shiftvec);
				}
			}
		} // unless paused
	}
}
