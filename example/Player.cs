// The player's hands and the physics that the engine would give: running frames, driving the car
// through triggers, standing its wheels on the ground below them.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Player
{
    public const float FrameSeconds = 0.05f;

    public static string Scene => SceneManager.GetActiveScene().name;

    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds; t += FrameSeconds) Engine.Frame(FrameSeconds);
    }

    // Runs frames until done holds, then one more so that a scene just loaded has started.
    public static void Until(Func<bool> done, int frames = 1000)
    {
        for (int i = 0; i < frames && !done(); i++) Engine.Frame(FrameSeconds);
        if (!done()) throw new TimeoutException("waited in vain in " + Scene);
        Engine.Frame(FrameSeconds);
    }

    // The scene loads at the end of one frame and starts in the next.
    public static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame(FrameSeconds);
        Engine.Frame(FrameSeconds);
    }

    public static void DriveThrough(GameObject car, GameObject trigger) => car.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());

    public static void Hit(GameObject car, GameObject other) => car.SendMessage("OnCollisionEnter", new Collision { gameObject = other });

    // Wheels 0 and 1 are the front ones, 2 and 3 the rear ones.
    public static void Stand(WheelCollider[] wheels, GameObject front, GameObject rear)
    {
        wheels[0].ground = wheels[1].ground = front.GetComponent<Collider>();
        wheels[2].ground = wheels[3].ground = rear.GetComponent<Collider>();
    }
}
