using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene at time 0; these make its objects and play it.</summary>
public abstract class SceneTest
{
    protected SceneTest() => Engine.Reset();

    protected static void Run(int frames) => Engine.RunFrames(frames);

    protected static void Press(string button, int frames = 1)
    {
        Input.SetButton(button, true);
        Run(frames);
        Input.SetButton(button, false);
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>An object with a 0.3 by 0.6 collider and a body that moves at (vx, vy), without gravity.</summary>
    protected static Rigidbody2D Actor(string name, float x, float y, string tag = "Untagged", string layer = "Default", float vx = 0, float vy = 0)
    {
        GameObject o = Level.Obj(name, x, y, layer, 0.3f, 0.6f);
        o.tag = tag;
        Rigidbody2D body = o.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        body.velocity = new Vector2(vx, vy);
        return body;
    }

    /// <summary>An object with a trigger collider.</summary>
    protected static GameObject Zone(string name, float x, float y, float w = 1, float h = 1, string layer = "Default")
    {
        GameObject o = Level.Obj(name, x, y, layer, w, h);
        o.GetComponent<BoxCollider2D>().isTrigger = true;
        return o;
    }

    /// <summary>Sets a serialized private field, as loading a scene does.</summary>
    protected static void Serialize(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
