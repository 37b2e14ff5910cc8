using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the example's scene from stories written by a test, and plays it.</summary>
public class Game
{
    public readonly Dictionary<string, GameObject> scene;

    /// <param name="stories">Pairs of a dialogue object's name and its story.</param>
    public Game(params string[] stories)
    {
        string folder = Path.Combine(Path.GetTempPath(), "hug-" + Guid.NewGuid());
        Directory.CreateDirectory(folder);
        for (int i = 0; i < stories.Length; i += 2)
        {
            File.WriteAllText(Path.Combine(folder, stories[i] + ".ink"), stories[i + 1]);
        }
        scene = Program.BuildScene(folder);
        Directory.Delete(folder, true);
    }

    public GameObject this[string name] => scene[name];

    public T Get<T>(string name) => this[name].GetComponent<T>();

    /// <summary>An object of the scene at a position, as a test places it.</summary>
    public GameObject Place(string name, float x = 0, float y = 0, params Type[] components)
    {
        GameObject placed = scene.TryGetValue(name, out GameObject found) ? found : Program.Add(scene, name);
        foreach (Type component in components)
        {
            placed.AddComponent(component);
        }
        placed.transform.position = new Vector3(x, y);
        return placed;
    }

    /// <summary>A trigger circle with a tag, optionally under a parent.</summary>
    public GameObject Zone(string name, string tag, float x, float y, float radius, GameObject parent = null)
    {
        GameObject zone = Place(name, x, y, typeof(CircleCollider2D));
        zone.tag = tag;
        zone.GetComponent<Collider2D>().isTrigger = true;
        zone.GetComponent<Collider2D>().radius = radius;
        zone.transform.SetParent(parent?.transform);
        return zone;
    }

    /// <summary>
    /// An item the hands can carry: a solid root and a "Dragable" trigger child. A utensil's child
    /// is a polygon collider, switched off until the box opens.
    /// </summary>
    public S_Dragable AddItem(string name, float x, float y, GameObject parent = null, bool utensil = false)
    {
        GameObject item = Place(name, x, y, typeof(CircleCollider2D), typeof(S_Dragable), typeof(SpriteRenderer));
        item.transform.SetParent(parent?.transform);
        GameObject touch = Place(name + "Touch", x, y, utensil ? typeof(PolygonCollider2D) : typeof(CircleCollider2D));
        touch.tag = "Dragable";
        touch.transform.SetParent(item.transform);
        touch.GetComponent<Collider2D>().isTrigger = true;
        touch.GetComponent<Collider2D>().enabled = !utensil;
        var dragable = item.GetComponent<S_Dragable>();
        dragable.isOfficeUtensil = utensil;
        dragable.itemTweener = Place(name + "Tweener", x, y);
        dragable.itemTweener.transform.SetParent(item.transform);
        return dragable;
    }

    /// <summary>Brings a hand up to the point from 1.5 below it and closes it there.</summary>
    public void Grab(bool right, float x, float y)
    {
        MoveHand(right, x, y - 1.5f);
        MoveHand(right, x, y);
        Hold(right ? Gamepad.current.rightTrigger : Gamepad.current.leftTrigger, true);
    }

    public static void Open(bool right) => Hold(right ? Gamepad.current.rightTrigger : Gamepad.current.leftTrigger, false);

    public void Wire() => Program.Wire(scene);

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Step(1 / 60f);
        }
    }

    /// <summary>Presses and lets go of a gamepad button, a frame each.</summary>
    public static void Press(ButtonControl button)
    {
        button.value = 1;
        Run(1 / 60f);
        button.value = 0;
        Run(1 / 60f);
    }

    public static void Continue() => Press(Gamepad.current.buttonWest);

    public static void Hold(ButtonControl trigger, bool held)
    {
        trigger.value = held ? 1 : 0;
        Run(2 / 60f);
    }

    /// <summary>Steers a hand with its stick until it stands at the point.</summary>
    public void MoveHand(bool right, float x, float y)
    {
        StickControl stick = right ? Gamepad.current.rightStick : Gamepad.current.leftStick;
        Transform hand = this[right ? "rightHand" : "leftHand"].transform;
        for (int frame = 0; frame < 600; frame++)
        {
            float dx = x - hand.position.x, dy = y - hand.position.y;
            float step = (right ? S_Hands.instance.speedR : S_Hands.instance.speedL) / 60f;
            float length = (float)Math.Sqrt(dx * dx + dy * dy);
            if (length < 0.01f)
            {
                break;
            }
            float scale = Math.Min(1, length / step) / length;
            stick.value = new Vector2(dx * scale, dy * scale);
            Run(1 / 60f);
        }
        stick.value = new Vector2(0, 0);
        Run(1 / 60f);
    }

    public static void Set(object target, string field, object value) => Program.Set(target, field, value);
}
