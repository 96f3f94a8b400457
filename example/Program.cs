// The example: does the engine's part for one small level. It builds the level from the project's
// own components, as loading a scene would, builds it again on every scene load, and plays the
// frames that each line of standard input asks for.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Level
{
    static readonly string[] Buttons = { "Jump", "HoldBox", "SwitchPosition", "Reborn", "Use", "SwitchScence" };

    /// <summary>An object at (x, y) on the named layer, with a box collider of size (w, h) unless w is 0.</summary>
    public static GameObject Obj(string name, float x, float y, string layer = "Default", float w = 0, float h = 0, Transform parent = null)
    {
        var o = new GameObject(name) { layer = System.Numerics.BitOperations.Log2((uint)LayerMask.GetMask(layer)) };
        o.transform.parent = parent;
        o.transform.position = new Vector3(x, y, 0);
        if (w > 0)
            o.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        return o;
    }

    /// <summary>The man named "man" standing on the ground at x = 0, with his box and friction materials.</summary>
    public static GameObject Man()
    {
        var on = new PhysicsMaterial2D();
        var off = new PhysicsMaterial2D();
        GameObject man = Obj("man", 0, 0.3f, "Man", 0.3f, 0.6f);
        man.tag = "Man";
        man.AddComponent<Rigidbody2D>();
        man.AddComponent<Animator>();
        man.AddComponent<AudioSource>();
        ManController controller = man.AddComponent<ManController>();
        controller.RunSpeed = 3;
        controller.JumpRunForce = 10;
        controller.ManMass = 1;
        controller.FrictionOn = on;
        controller.FrictionOff = off;
        Jump jump = man.AddComponent<Jump>();
        jump.JumpSpeed = 6;
        jump.JumpScale = 3;
        jump.FallScale = 2;
        jump.HoldingTimeLimit = 0.2f;
        jump.JumpBufferDistance = 0.6f;
        jump.FrictionOn = on;
        jump.FrictionOff = off;
        man.AddComponent<Flip>().CanFlip = true;
        man.AddComponent<JackBox>();
        PlatJump platJump = man.AddComponent<PlatJump>();
        platJump.RayDistance = 0.35f;
        platJump.RayWidth = 0.1f;
        man.AddComponent<ManSwitch>();
        man.AddComponent<ManHealth>();
        FootStepFx steps = man.AddComponent<FootStepFx>();
        // Blank placeholder clips, each named after its field.
        foreach (var field in typeof(FootStepFx).GetFields().Where(f => f.FieldType == typeof(AudioClip[])))
            field.SetValue(steps, new[] { new AudioClip { name = field.Name } });
        ManHold hold = Obj("hold", 0, 0.3f, "Default", 0.3f, 0.6f, man.transform).AddComponent<ManHold>();
        hold.holdDistance = 0.5f;
        hold.JumpScaleWithBox = 3;
        hold.FallScaleWithBox = 2;
        hold.JumpSpeedWithBox = 4;
        hold.ThrowingSpeed = 4;
        hold.FrictionOn = on;
        hold.FrictionOff = off;

        GameObject box = Obj("Heavy Box", 3, 0.25f, "Box", 0.5f, 0.5f);
        box.tag = "Box";
        box.AddComponent<Rigidbody2D>();
        BoxController boxController = box.AddComponent<BoxController>();
        boxController.JumpScale = 1;
        boxController.FallScale = 2;
        boxController.distance = 0.3f;
        boxController.BoxMass = 2;
        return man;
    }

    /// <summary>The whole level: ground with a grass strip, the man and his box, a button with its
    /// door, the canvas with its scene switch, and the music.</summary>
    public static void Build()
    {
        Obj("ground", 0, -0.5f, "Ground", 40, 1);
        GameObject grass = Obj("grass", 0, -0.05f, "FootstepSound", 40, 0.1f);
        grass.tag = "Grass";
        grass.GetComponent<BoxCollider2D>().isTrigger = true;
        Man();
        GameObject button = Obj("button", -3, 0.05f, "Default", 1, 0.1f);
        button.AddComponent<Animator>();
        button.AddComponent<Button>();
        GameObject door = Obj("door", -5, 1, "door", 0.3f, 2, button.transform);
        door.AddComponent<Rigidbody2D>().gravityScale = 0;
        door.AddComponent<DoorControl>().speed = 50;
        Obj("door top", -5, 2.5f, "Ignore Door", 0.3f, 0.2f).GetComponent<BoxCollider2D>().isTrigger = true;
        GameObject canvas = Obj("Canvas", 0, 0);
        Obj("Story", 0, 0, "UI", 0, 0, canvas.transform).AddComponent<Text>();
        Obj("RawImage", 0, 0, "UI", 0, 0, canvas.transform).AddComponent<RawImage>();
        Obj("exit", 10, 0.3f).AddComponent<SwitchScence>();
        GameObject music = Obj("music", 0, 0);
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicManager>().Musics = new[] { new AudioClip { name = "Music0" } };
    }

    public static void Main()
    {
        Build();
        SceneManager.sceneLoaded += scene => Build();
        const string format = "each line: [Horizontal=<value>] [buttons held: Jump HoldBox SwitchPosition Reborn Use SwitchScence] <frames>";
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float horizontal = 0;
            if (words.Length == 0 || !int.TryParse(words[^1], out int frames) || frames < 0
                || !words[..^1].All(w => Buttons.Contains(w) || (w.StartsWith("Horizontal=") && float.TryParse(w.Substring(11), NumberStyles.Float, CultureInfo.InvariantCulture, out horizontal))))
            {
                Console.WriteLine(format);
                continue;
            }
            Input.SetAxis("Horizontal", horizontal);
            foreach (string button in Buttons)
                Input.SetButton(button, words.Contains(button));
            Engine.RunFrames(frames);
            GameObject man = GameObject.Find("man");
            // No clips play, so the host sends the death animation's Reborn event.
            if (man.GetComponent<Animator>().GetBool("Death"))
                man.SendMessage("Reborn");
            Console.WriteLine(State(man));
        }
    }

    static string State(GameObject man)
    {
        GameObject box = GameObject.Find("Heavy Box");
        return $"scene {SceneManager.GetActiveScene().buildIndex}"
            + $" | man {man.transform.position} v {man.GetComponent<Rigidbody2D>().velocity}"
            + $" | box {box.transform.position} v {box.GetComponent<Rigidbody2D>().velocity}"
            + $" | IsRight {man.GetComponent<Flip>().IsRight} Jumpable {man.GetComponent<Jump>().Jumpable}"
            + $" isHolding {box.GetComponent<BoxController>().isHolding} IsJack {man.GetComponent<JackBox>().IsJack}"
            + $" IsOpen {GameObject.Find("button").GetComponent<Button>().IsOpen}";
    }
}
