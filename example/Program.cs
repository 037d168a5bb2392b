// The start: builds the scene and plays frames from typed input, printing what the screen shows.
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    // Each line: frames, axes held during them ("Vertical=1") and keys pressed on the first ("H"), split by commas
    public static void Main()
    {
        // Decimal points then read and print as a dot on any machine, so "Vertical=0.5" parses and
        // the F2 and F0 figures look the same everywhere.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Player player = Scene.Build();
        for (string line; (line = System.Console.ReadLine()) != null;)
        {
            string[] parts = line.Split(',');
            int frames;
            // Input from the previous line is dropped first, so only what this line names is held,
            // and a line that fails to parse leaves nothing held.
            Input.axes.Clear();
            Input.keysDown.Clear();
            try
            {
                frames = int.Parse(parts[0]);
                foreach (string[] part in parts.Skip(1).Select(p => p.Split('=')))
                {
                    // A part without "=" must name a KeyCode member; an unknown name or a bad
                    // number throws, and the whole line is reported and skipped with no frames
                    // run.
                    if (part.Length == 1) Input.keysDown.Add(System.Enum.Parse<KeyCode>(part[0].Trim()));
                    else Input.axes[part[0].Trim()] = float.Parse(part[1]);
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Can't read \"" + line + "\": " + e.Message);
                continue;
            }
            for (; frames > 0; frames--)
            {
                Engine.Frame();
                Input.keysDown.Clear();
            }
            System.Console.WriteLine(Status(player));
        }
    }

    static string Status(Player player)
    {
        GameManager man = GameManager.man;
        // Asin of the negated height of the camera's local forward gives its pitch in degrees,
        // negative when it looks up, as with Unity's x-angles.
        Vector3 look = player.cam.transform.localRotation * Vector3.forward;
        string enemies = string.Concat(Object.FindObjectsOfType<Enemy>().Select(e => " | enemy " + e.transform.position + " health " + e.gameObject.GetComponent<Health>().health));
        return $"t={Time.time:F2} | {man.scoreText.text}{(man.scoreText.color.Equals(Color.red) ? " (red)" : "")} | {man.reclaimedText.text} | help {man.flavourText.activeSelf} | fog {RenderSettings.fogEndDistance:F0}"
            + $" | player {player.transform.position} velocity {player.body.velocity} pitch {System.MathF.Asin(0.0f - look.y) * 180.0f / System.MathF.PI:F0}{enemies}"
            + $" | bullets {Object.FindObjectsOfType<Projectile>().Length} | sound {Object.FindObjectsOfType<AudioSource>().Any(a => a.isPlaying)}";
    }
}
