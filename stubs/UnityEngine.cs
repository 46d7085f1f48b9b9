// Stand-in for the Unity engine's scripting API: only the members that src/ calls. It rebuilds no
// engine and no renderer: Graphics.Blit prints what it is asked to draw, and the engine's own part
// (creating objects, sending messages) is played by example/.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        public string name;
        private bool _destroyed;

        /// <summary>
        /// A destroyed object, and every component of a destroyed GameObject, compares equal to null.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Unity defers destruction to the end of the frame, while this stub marks the object
            // destroyed at once.
            obj._destroyed = true;
            (obj as GameObject)?._components.ForEach(Destroy);
        }

        public static bool operator ==(Object x, Object y)
        {
            return ReferenceEquals(Alive(x), Alive(y));
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        private static Object Alive(Object obj)
        {
            return ReferenceEquals(obj, null) || obj._destroyed ? null : obj;
        }
    }
#pragma warning restore 660, 661

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            foreach (Type type in components)
            {
                Component component = (Component)Activator.CreateInstance(type);
                component.gameObject = this;
                _components.Add(component);
            }
        }

        public T GetComponent<T>()
        {
            return _components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
    }

    public class AssetBundle : Object
    {
    }

    public static class Time
    {
        private static readonly DateTime _processStart = Process.GetCurrentProcess().StartTime;

        public static float realtimeSinceStartup
        {
            get { return (float)(DateTime.Now - _processStart).TotalSeconds; }
        }
    }

    public static class Debug
    {
        public static void LogFormat(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// The current folder's Assets, as in the editor.
        /// </summary>
        public static string dataPath
        {
            get { return Path.Combine(Environment.CurrentDirectory, "Assets"); }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d");
                return Directory.CreateDirectory(path).FullName;
            }
        }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }

        /// <summary>
        /// Unity applies a resolution change when the current frame finishes and honours
        /// fullscreen; this stub sets the size immediately and ignores fullscreen.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
    }

    public class Texture : Object
    {
        private static int _created;
        private readonly int _id = ++_created;

        public int width;
        public int height;
        public FilterMode filterMode;

        public override string ToString()
        {
            return width + "x" + height + "#" + _id;
        }
    }

    public class Texture2D : Texture
    {
    }

    public class RenderTexture : Texture
    {
        private static int _temporariesOut;

        /// <summary>
        /// Unity keeps the depth argument; this stub drops it.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Each temporary is counted out here and back in ReleaseTemporary, so a leak shows.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            // Unity reuses pooled textures, while this stub makes a new one on each call and only
            // counts releases.
            RenderTexture texture = new RenderTexture(width, height, depthBuffer);
            Console.WriteLine("GetTemporary {0} depth {1}, {2} out", texture, depthBuffer, ++_temporariesOut);
            return texture;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            Console.WriteLine("ReleaseTemporary {0}, {1} out", temp, --_temporariesOut);
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Shader programs are engine assets; any name gives a shader of that name.
        /// </summary>
        public static Shader Find(string name)
        {
            // Unity gives null for a name it cannot find; this stub never does.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        private readonly Shader _shader;
        private readonly SortedDictionary<string, object> _properties = new SortedDictionary<string, object>(StringComparer.Ordinal);

        public Material(Shader shader)
        {
            _shader = shader;
        }

        public void SetTexture(string name, Texture value)
        {
            _properties[name] = value;
        }

        public void SetColor(string name, Color value)
        {
            _properties[name] = value;
        }

        public void SetVector(string name, Vector4 value)
        {
            _properties[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            _properties[name] = value;
        }

        public override string ToString()
        {
            return _shader.name + " {" + string.Join(", ", _properties.Select(p => p.Key + "=" + (p.Value ?? "null"))) + "}";
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// Prints the blit instead of drawing it; a null destination is the screen.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat = null, int pass = -1)
        {
            Console.WriteLine("Blit {0} -> {1}{2}", source, (object)dest ?? "screen", mat == null ? "" : " pass " + pass + " " + mat);
        }
    }

    public struct Vector4
    {
        private readonly float _x, _y, _z, _w;

        public Vector4(float x, float y, float z, float w)
        {
            _x = x;
            _y = y;
            _z = z;
            _w = w;
        }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2}, {3})", _x, _y, _z, _w);
        }
    }

    public struct Color
    {
        private readonly Vector4 _rgba;

        public Color(float r, float g, float b, float a)
        {
            _rgba = new Vector4(r, g, b, a);
        }

        public override string ToString()
        {
            return "RGBA" + _rgba;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
