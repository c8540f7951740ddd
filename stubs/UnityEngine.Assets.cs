// Stand-in for the Unity engine's assets and audio: Resources from a folder beside the program,
// asset bundles kept as folders, the app's paths, and audio sources that print `sound <clip>` when
// they start a clip, as a player would hear it. Written from the scripts' calls; not the engine's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AssetBundleManifest : Object { }

    /// <summary>Loads "Resources/&lt;path&gt;.*" from beside the program; null when missing.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object asset)) return asset;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string[] files = Directory.Exists(Path.GetDirectoryName(full)) ? Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*") : new string[0];
            return loaded[path] = files.Length == 0 ? null : Assets.FromFile(files[0]);
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    static class Assets
    {
        /// <summary>An audio file gives an AudioClip, a file named AssetBundleManifest a manifest, any other a TextAsset.</summary>
        internal static Object FromFile(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            if (name == "AssetBundleManifest") return new AssetBundleManifest { name = name };
            if (Path.GetExtension(file) == ".wav")
            {
                byte[] wav = File.ReadAllBytes(file);
                int byteRate = BitConverter.ToInt32(wav, 28);
                return new AudioClip { name = name, length = byteRate == 0 ? 0 : (wav.Length - 44) / (float)byteRate };
            }
            return new TextAsset { name = name, text = File.ReadAllText(file) };
        }
    }

    /// <summary>A bundle is a folder of asset files.</summary>
    public class AssetBundle : Object
    {
        string m_Folder;

        public static AssetBundle LoadFromFile(string path)
        {
            if (Directory.Exists(path)) return new AssetBundle { m_Folder = path, name = Path.GetFileName(path) };
            Debug.LogError("Unable to open archive file: " + path);
            return null;
        }

        /// <summary>Done on the next frame.</summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest { m_Path = path, m_Frame = Engine.frameCount };
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            string[] files = Directory.GetFiles(m_Folder, name + ".*");
            if (files.Length == 0) files = Directory.GetFiles(m_Folder, name);
            return files.Length == 0 ? null : Assets.FromFile(files[0]) as T;
        }
    }

    public class AsyncOperation
    {
        internal int m_Frame;
        public bool isDone { get { return Engine.frameCount > m_Frame; } }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal string m_Path;
        AssetBundle m_Bundle;
        public AssetBundle assetBundle { get { return isDone ? (m_Bundle ?? (m_Bundle = AssetBundle.LoadFromFile(m_Path))) : null; } }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, WebGLPlayer }

    public static class Application
    {
        /// <summary>The save folder: the GAME_SAVE_DIR environment variable, else "save" beside the program.</summary>
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? Path.Combine(AppContext.BaseDirectory, "save")).FullName; }
        }

        /// <summary>The GAME_STREAMING_DIR environment variable, else "StreamingAssets" beside the program.</summary>
        public static string streamingAssetsPath
        {
            get { return Environment.GetEnvironmentVariable("GAME_STREAMING_DIR") ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
    }

    public sealed class AudioListener : Behaviour { }

    public sealed class AudioSource : Behaviour
    {
        float m_Volume = 1;
        double m_End, m_ShotEnd;
        bool m_Playing;

        public AudioClip clip;
        public float pitch = 1;
        public bool mute, loop, playOnAwake = true;

        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        /// <summary>The clip started by Play, looping while loop is set, or a one-shot, which never loops.</summary>
        public bool isPlaying { get { return m_Playing && (loop || Engine.unscaledTime < m_End) || Engine.unscaledTime < m_ShotEnd; } }

        public void Play()
        {
            if (clip == null) return;
            m_Playing = true;
            m_End = Start(clip);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip != null) m_ShotEnd = Math.Max(m_ShotEnd, Start(clip));
        }

        public void Stop() { m_Playing = false; m_ShotEnd = 0; }

        double Start(AudioClip c)
        {
            Engine.Output.WriteLine("sound " + c.name);
            return Engine.unscaledTime + c.length;
        }
    }
}
