/*
 * Shows a happiness face and a signed rate. The sprite index is clamped to 0–3, and the text gets
 * a plus sign only for positive values.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fases : MonoBehaviour {

	public int happyRate;
	public Sprite[] faces;
	public Image face;
	public Text textHappyRate;

	public int GladeState
	{
		get { return happyRate; }
		set 
		{
			happyRate = value;
			textHappyRate.text = (value <= 0 ? string.Empty : "+")+ value.ToString();
			// For example, 5 shows +5 with faces[3], and -2 shows -2 with faces[0].
			face.sprite = faces[Mathf.Clamp(value, 0, 3)];
		}
	}

	public void ShowGlade(int faceint, int rate)
	{
		face.sprite = faces[Mathf.Clamp(faceint, 0, 3)];
		textHappyRate.text = (rate <= 0 ? string.Empty : "+") + rate.ToString();
		happyRate = rate;
	}

	public int Rate()
	{
		return happyRate;
	}

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
