// The player's hands and the physics that the engine would give: running frames, driving the car
// through triggers, standing its wheels on the ground below them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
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
    public static void Until(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++) Engine.Frame(FrameSeconds);
        if (!done()) throw new TimeoutException("waited in vain in " + Scene);
        Engine.Frame(FrameSeconds);
    }

    // Frames with real time between them, while a fetch is on its way.
    public static void WaitFor(Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++)
        {
            Engine.Frame(FrameSeconds);
            Thread.Sleep(10);
        }
        if (!done()) throw new TimeoutException("waited in vain for the network in " + Scene);
    }

    // The scene loads at the end of one frame and starts in the next.
    public static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame(FrameSeconds);
        Engine.Frame(FrameSeconds);
    }

    // The host's physics: a trigger or collision message to receiver about other.
    public static void EnterTrigger(GameObject receiver, GameObject other) => receiver.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());

    public static void Hit(GameObject car, GameObject other) => car.SendMessage("OnCollisionEnter", new Collision { gameObject = other });

    // Wheels 0 and 1 are the front ones, 2 and 3 the rear ones.
    public static void Stand(WheelCollider[] wheels, GameObject front, GameObject rear)
    {
        wheels[0].ground = wheels[1].ground = front.GetComponent<Collider>();
        wheels[2].ground = wheels[3].ground = rear.GetComponent<Collider>();
    }

    public static void DriveThrough(GameController car, IEnumerable<GameObject> checkpoints)
    {
        foreach (var checkpoint in checkpoints.ToList()) EnterTrigger(car.gameObject, checkpoint);
        Stand(car.wheels, Scenes.Road.gameObject, Scenes.Road.gameObject);
        Engine.Frame(FrameSeconds);
    }

    public static IEnumerable<GameObject> ReverseCheckpoints(GameController car) =>
        car.Parking2[car.argument].GetComponentsInChildren<checkActive>().Select(c => c.gameObject);

    public static void ParkForward(GameController car)
    {
        var bay = car.Parking1[car.argument];
        Stand(car.wheels, bay, bay);
        Until(() => Popwindows.instance.panelFirstSuccess.activeSelf);
    }

    // In reverse gear, rear wheels into the bay first, then all four, until the success panel has come in.
    public static void ReverseIn(GameController car)
    {
        var bay = car.Parking2[car.argument];
        car.GetComponent<RCCCarControllerV2>().reverseGear = true;
        Stand(car.wheels, Scenes.Road.gameObject, bay);
        Engine.Frame(FrameSeconds);
        Stand(car.wheels, bay, bay);
        Until(() => Popwindows.instance.success.activeSelf && Time.timeScale == 0);
    }
}
