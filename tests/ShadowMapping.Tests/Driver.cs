using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using ShadowMapping;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the real game one frame at a time in its window, with the keyboard set through
/// MonoGame's own Keyboard.SetKeys and the saves kept in a temporary XDG_DATA_HOME.
/// </summary>
sealed class Driver : IDisposable
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
    public const float FLOOR = -29f;

    public readonly ShadowMappingGame Game;
    public readonly string SaveDir;
    readonly List<Keys> keys = new List<Keys>();

    public Driver(string savedata = null, string keyconfig = null)
    {
        string home = Directory.CreateTempSubdirectory("shadowmapping").FullName;
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
        SaveDir = Path.Combine(home, "SavedGames", "ShadowMapping", "D_STORM_BLASTER");
        Directory.CreateDirectory(SaveDir);
        if (savedata != null) WriteSave("savedata", savedata);
        if (keyconfig != null) WriteSave("keyconfig", keyconfig);
        Game = new ShadowMappingGame();
        typeof(Keyboard).GetMethod("SetKeys", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { keys });
    }

    void WriteSave(string name, string data)
    {
        using (var writer = new BinaryWriter(File.Create(Path.Combine(SaveDir, name))))
            writer.Write(data);
    }

    public string ReadSave(string name)
    {
        string file = Path.Combine(SaveDir, name);
        if (!File.Exists(file)) return null;
        using (var reader = new BinaryReader(File.OpenRead(file)))
            return reader.ReadString();
    }

    public T Get<T>(string field) => (T)typeof(ShadowMappingGame).GetField(field, Any).GetValue(Game);

    public void Set(string field, object value) => typeof(ShadowMappingGame).GetField(field, Any).SetValue(Game, value);

    public object Call(string method, params object[] args) => typeof(ShadowMappingGame).GetMethod(method, Any).Invoke(Game, args);

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++) Game.RunOneFrame();
    }

    /// <summary>Steps until the condition holds; fails after maxFrames.</summary>
    public void Until(Func<bool> condition, int maxFrames = 600)
    {
        for (int i = 0; !condition(); i++)
        {
            Assert.True(i < maxFrames, "the game did not reach the expected state");
            Game.RunOneFrame();
        }
    }

    public void Hold(params Keys[] held)
    {
        keys.Clear();
        keys.AddRange(held);
    }

    /// <summary>Presses a key for two frames, then lets the game's input wait run out.</summary>
    public void Press(Keys key)
    {
        Hold(key);
        Frames(2);
        Hold();
        Until(() => Get<float>("wait") == 0f);
    }

    /// <summary>Past the maker logo, with the storage read, on the title.</summary>
    public void ToTitle()
    {
        Until(() => Get<float>("maker_logo_life") == 0f && Get<bool>("storege_select") && !Get<bool>("GameSaveRequested") && Get<float>("wait") == 0f);
    }

    /// <summary>Title, N, then the menu row, N: through the program's own menu into play.</summary>
    public void StartFromMenu(int row)
    {
        ToTitle();
        Press(Keys.N);
        for (int i = 0; i < row; i++) Press(Keys.S);
        Press(Keys.N);
        Until(() => Get<bool>("main_screen") && Get<float>("ready_screen") == 0f && Get<float>("wait") == 0f);
    }

    public void NewGame() => StartFromMenu(1);

    /// <summary>Slots of live enemies of one type.</summary>
    public List<int> Enemies(int type)
    {
        var found = new List<int>();
        bool[] show = Get<bool[]>("teki_show");
        int[] no = Get<int[]>("teki_no");
        for (int i = 0; i < show.Length; i++)
            if (show[i] && no[i] == type) found.Add(i);
        return found;
    }

    /// <summary>Player's position.</summary>
    public Vector3 Player => Get<Vector3>("model_pos");

    public void Dispose()
    {
        Game.Dispose();
        // MonoGame keeps its sound system marked as running after a game is disposed; the next
        // game in this process starts it again only from this state.
        FieldInfo state = typeof(SoundEffect).GetField("_systemState", BindingFlags.Static | BindingFlags.NonPublic);
        state.SetValue(null, Enum.ToObject(state.FieldType, 0));
    }
}
