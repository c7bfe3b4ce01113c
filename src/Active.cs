using UnityEngine;

public class Active : MonoBehaviour {

    /// <summary>
    /// Once true, the MeshRenderer on this object is switched off every frame; setting it back to
    /// false never turns it on again.
    /// </summary>
    public bool active;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if(active)
        {
            gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
	}
}
