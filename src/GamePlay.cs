using UnityEngine;

/// <summary>
/// Only holds wheel, checkpoint and Active references; Start and Update do nothing.
/// </summary>
public class GamePlay : MonoBehaviour {

    public WheelCollider[] wheels;
    public GameObject[] checkPoints;
    public Active[] check;
    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {
      

    }

}
