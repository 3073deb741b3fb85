// Small helpers the scene builders share: UI and plain objects, and Wire, which fills every
// still-empty UI field of a script (Text, Image, Button, GameObject, Transform, ...) with a new
// child named after the field, as the scene file would have linked it.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Build
    {
        /// <summary>
        /// A RectTransform is added before parenting. SetParent with worldPositionStays false keeps
        /// the local layout. A null parent leaves the object at the scene root.
        /// </summary>
        public static GameObject Ui(string name, Transform parent)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>
        /// This object gets no RectTransform. The position is set after parenting and as a world
        /// position, so under a parent away from the origin the object still lands on the given
        /// world point.
        /// </summary>
        public static GameObject Node(string name, Transform parent, Vector3 position)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.position = position;
            return go;
        }

        public static T Ui<T>(string name, Transform parent) where T : Component => Ui(name, parent).AddComponent<T>();

        public static Button Button(string name, Transform parent)
        {
            GameObject go = Ui(name, parent);
            go.AddComponent<Image>();
            return go.AddComponent<Button>();
        }

        public static Texture2D Blank(string name)
        {
            var t = new Texture2D(8, 8);
            var pixels = new Color[64];
            for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
            t.SetPixels(pixels);
            t.name = name;
            return t;
        }

        public static Sprite BlankSprite(string name)
        {
            Sprite s = Sprite.Create(Blank(name), new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        /// <summary>Fills the script's empty UI fields with new children of parent named after them.</summary>
        public static T Wire<T>(T script, Transform parent) where T : MonoBehaviour
        {
            // Walks from the runtime type up to, but not including, MonoBehaviour. DeclaredOnly
            // makes each class report only its own fields, so private fields of base scripts are
            // reached once each.
            for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only fields Unity would serialize are wired: public ones, or ones marked
                    // SerializeField.
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object v = f.GetValue(script);
                    // Unity's object truth test treats a destroyed reference like null, so only a
                    // live object already set by the caller is kept. Values that are not Unity
                    // objects go on to Make.
                    if (v is UnityEngine.Object o && o) continue;
                    object made = Make(f.FieldType, f.Name, parent);
                    if (made != null) f.SetValue(script, made);
                }
            return script;
        }

        static object Make(Type type, string name, Transform parent)
        {
            // The match ignores case, so a GameObject field named buttonCash or closeButton gets a
            // button instead of a bare element.
            bool button = name.IndexOf("button", StringComparison.OrdinalIgnoreCase) >= 0;
            if (type == typeof(Text)) return Ui<Text>(name, parent);
            if (type == typeof(Image)) return Ui<Image>(name, parent);
            if (type == typeof(Button)) return Button(name, parent);
            if (type == typeof(Slider)) return Ui<Slider>(name, parent);
            // Ui gives the object a RectTransform, so its transform fills either field type.
            if (type == typeof(Transform) || type == typeof(RectTransform)) return Ui(name, parent).transform;
            if (type == typeof(Sprite)) return BlankSprite(name);
            if (type == typeof(Texture2D)) return Blank(name);
            if (type == typeof(Camera)) return Node(name, parent, Vector3.zero).AddComponent<Camera>();
            if (type == typeof(GameObject) || type == typeof(CanvasGroup))
            {
                GameObject go = button ? Button(name, parent).gameObject : Ui(name, parent);
                // This prefix test is case-sensitive: imageLocker as a GameObject gets an Image
                // with a blank sprite, and ImageLocker does not.
                if (name.StartsWith("image")) go.AddComponent<Image>().sprite = BlankSprite(name);
                return type == typeof(GameObject) ? (object)go : go.AddComponent<CanvasGroup>();
            }
            // Any other type, such as arrays, numbers, strings or other components, yields null,
            // and Wire then leaves the field as it was.
            return null;
        }
    }
}
