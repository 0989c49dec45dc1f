/*
 * Creates and wires plain GameObjects and components for the scene builders in GameHud and
 * GameScene. Obj is the base that the object-making helpers call, so each object gets its name,
 * optional parent and local position first; the rest add one or two components and set only the
 * values passed in. Set writes a field by reflection, finding instance fields whether public or
 * not.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Small helpers for the scene builders: objects, panels, labels, images and buttons made from
    /// blank placeholders, as the editor's scene would hold them.
    /// </summary>
    static class Build
    {
        public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
        {
            var go = new GameObject(name);
            // Passing false to SetParent keeps local values, so the position set next is relative
            // to the parent rather than to the world.
            if (parent != null) go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        public static GameObject Prefab(string name) => Engine.Prefab(name);

        public static GameObject Panel(string name, GameObject parent, bool active = true)
        {
            GameObject go = Obj(name, parent);
            go.SetActive(active);
            return go;
        }

        public static Text Label(string name, GameObject parent, string text = "")
        {
            Text t = Obj(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Img(string name, GameObject parent, bool active = true)
        {
            Image image = Obj(name, parent).AddComponent<Image>();
            // The object is deactivated after the component is added, so the image stays in the
            // hierarchy, hidden until a script turns it on.
            image.gameObject.SetActive(active);
            return image;
        }

        public static GameObject Btn(string name, GameObject parent, params UnityAction[] onClick)
        {
            GameObject go = Obj(name, parent);
            go.AddComponent<Image>();
            Button b = go.AddComponent<Button>();
            // Actions are added in the order given, so a game action can come before a follow-up
            // such as a cooldown timer; with no actions the button is still made, with an empty
            // click.
            foreach (UnityAction a in onClick) b.onClick.AddListener(a);
            return go;
        }

        public static T Box<T>(GameObject go, Vector3 center, bool trigger) where T : Collider
        {
            T c = go.AddComponent<T>();
            c.center = center;
            c.isTrigger = trigger;
            return c;
        }

        public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
        {
            // Center and trigger flag go through the generic helper; only the size is specific to
            // BoxCollider.
            BoxCollider c = Box<BoxCollider>(go, center, trigger);
            c.size = size;
            return c;
        }

        public static MeshRenderer Mesh(GameObject go, string material)
        {
            go.AddComponent<MeshFilter>();
            MeshRenderer r = go.AddComponent<MeshRenderer>();
            // Each call makes a new Material that carries only the given name, so no two renderers
            // share one.
            r.sharedMaterial = new Material { name = material };
            return r;
        }

        /// <summary>An inspector field that the script keeps private ([SerializeField]).</summary>
        public static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
