/*
 * While active is true, disables this object's MeshRenderer on every frame.
 */
using UnityEngine;

public class checkActive : MonoBehaviour {

    public bool active;
	void Start () {
	

	}
	

    void Update()
    {
        if(active)
        {
            gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
