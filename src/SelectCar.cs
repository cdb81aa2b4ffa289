/*
 * Runs a four-car picker: NGUI button clicks move indexSelected, swap which Features and Go_Lock
 * objects are active, and start the game for an unlocked car. Update eases this object's transform
 * toward the chosen ShowCar. OnClick and Update share indexSelected and timeStopNormalize, and
 * each click resets timeStopNormalize so the approach starts slowly again.
 */
using UnityEngine;

public class SelectCar : MonoBehaviour {

	public GameObject[] ShowCar = new GameObject[4];
	public GameObject[] Features = new GameObject[4];
	public GameObject[] Go_Lock = new GameObject[4];
	public GameObject NGUIPanel;

	private int indexSelected = 0;
	private float timeStopNormalize = 0.0f;
	private bool intro = true;

	private Vector3 camPosition;
	private Quaternion camRotation;

	void Start () {
		this.camPosition = this.gameObject.transform.position;
		this.camRotation = this.gameObject.transform.rotation;
	}
	
	public void OnClick(){
		this.intro = false;


		if(UICamera.currentTouch!=null)
		{ 
			if(UICamera.currentTouch.current!=null)
			{ 
				string buttonName = UICamera.currentTouch.current.name; 
				// Go starts the shown car's game, if it is unlocked.
				if(buttonName.Equals("Go"))
				{
					var prefs = SingletonPlayerPref.Instance;
					// Cars 0 and 1 always pass. For index 2 the ternary reads ThirdCarPurchased
					// and for index 3 it reads FourthCarPurchased. UnlockAllPurchased equal to 1
					// passes any index.
					if(indexSelected < 2 || prefs.UnlockAllPurchased == 1 || (indexSelected == 2 ? prefs.ThirdCarPurchased : prefs.FourthCarPurchased) == 1)
					{
						prefs.PlayerCar = indexSelected;
						Application.LoadLevel("HowToPlay");
					}
					return;
				}




				// The old index's objects are hidden before the index moves, so only one car's set
				// stays active; any other button name hides and re-shows the same set.
				Features[indexSelected].SetActive(false);
				Go_Lock[indexSelected].SetActive(false);

				timeStopNormalize = 0.0f;

				if(buttonName.Equals("PreviousCar")){
					indexSelected--;
				}else if(buttonName.Equals("NextCar"))
				{
					indexSelected++;
				}

				// Wraps the index: PreviousCar from 0 gives -1, which becomes 3, and NextCar from
				// 3 gives 4, which becomes 0.
				if(indexSelected<0){
					indexSelected = 3;
				}else if(indexSelected > 3)
				{
					indexSelected=0;
				}

				Features[indexSelected].SetActive(true);
				Go_Lock[indexSelected].SetActive(true);

				retinaProUtil.sharedInstance.refreshAllWidgetsPixelPerfect(NGUIPanel);

				UIPanel panel = NGUIPanel.GetComponent<UIPanel>();
				if(panel!=null){
					panel.BroadcastMessage("Update",SendMessageOptions.DontRequireReceiver);
				}


			} 
		} 

	}

	// Update is called once per frame
	void Update () {
		transform.position = camPosition;
		transform.rotation = camRotation;

		if (intro) {
						timeStopNormalize += 0.003f;
				} else {
						timeStopNormalize += 0.04f;
				}
		
		// Lerp clamps t to 1. Ten frames after a click at 60 fps, t is 0.4 × 0.0167 ≈ 0.007, so
		// the camera closes about 0.7% of the remaining gap that frame, and the share grows as the
		// counter climbs.
		camPosition.x = Mathf.Lerp (camPosition.x, this.ShowCar [indexSelected].transform.position.x, timeStopNormalize * Time.deltaTime);
		camPosition.y = Mathf.Lerp (camPosition.y, this.ShowCar [indexSelected].transform.position.y, timeStopNormalize * Time.deltaTime);
		camPosition.z = Mathf.Lerp (camPosition.z, this.ShowCar [indexSelected].transform.position.z, timeStopNormalize * Time.deltaTime);
				
		camRotation = Quaternion.Slerp (camRotation, this.ShowCar [indexSelected].transform.rotation, timeStopNormalize * Time.deltaTime);
	}
}
