using UnityEngine;
using UnityEngine.UI;
public class Displacement : MonoBehaviour {
    public Sprite[] sp;
    private float index;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (gameObject.activeSelf)
        {
            // Cycles through sprites 0 to 3; RoundToInt on values up to 3 keeps the index within
            // four entries.
            if (index > 3)
            {
                index = 0;
            }
            gameObject.GetComponent<Image>().sprite = sp[Mathf.RoundToInt(index)];

            // Between 2.5 and 3 the index advances at a third of the normal speed, so sprite 3
            // stays on screen longer.
            if (index > 2.5f && index < 3)
            {
                index += Time.deltaTime;
            }
            else
            {
                index += Time.deltaTime * 3;
            }
        }
    }
}
