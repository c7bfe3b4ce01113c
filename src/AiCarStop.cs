/*
 * Trigger volume: an Enemy-tagged car entering is frozen, its controller disabled, the level
 * failed and this object deactivated. A Player entering freezes the assigned rb instead.
 */
using UnityEngine;

public class AiCarStop : MonoBehaviour {
public   Rigidbody rb;
	// Use this for initialization
	void Start () {
	
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            col.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            col.gameObject.GetComponent<RCCCarControllerV2>().enabled = false;
            Popwindows.instance.LevelFail();
            this.gameObject.SetActive(false);
        }

        if (col.gameObject.tag == "Player")
        {
            rb.constraints = RigidbodyConstraints.FreezeAll;
        }
    }
}
