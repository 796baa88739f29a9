// A plain stand-in for the Unity engine, not Unity's code: the objects, components and
// transforms that the scripts use, with only the members that they call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // Copies the original's object with its children and every component's fields; references
        // to parts of the copied hierarchy point at the copy's own parts.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = ((original as Component)?.gameObject ?? original as GameObject).Copy(map);
            foreach (var part in map.Values.OfType<Component>())
            {
                for (var type = part.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(part) is Object reference && map.TryGetValue(reference, out var mapped))
                        {
                            field.SetValue(part, mapped);
                        }
                        else if (field.GetValue(part) is Object[] array)
                        {
                            array = (Object[])array.Clone();
                            for (int i = 0; i < array.Length; i++)
                                array[i] = array[i] != null && map.TryGetValue(array[i], out mapped) ? mapped : array[i];
                            field.SetValue(part, array);
                        }
                    }
                }
            }
            copy.transform.parent = null;
            copy.transform.localPosition = position;
            // The rotation argument is ignored and every copy is turned upright. Unity gives the
            // copy the rotation passed in.
            copy.transform.up = new Vector3(0, 1, 0);
            copy.SetActive(true);
            return (T)map[original];
        }

        /// <summary>
        /// Only a GameObject can be destroyed: the cast throws for a component, which Unity would
        /// remove from its object. The flag also makes the object inactive at once, whereas Unity
        /// destroys it only after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            ((GameObject)obj).destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Host.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool destroyed;
        public string tag = "Untagged";
        public bool activeSelf = true;

        public GameObject()
        {
            Host.objects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent?.gameObject.activeInHierarchy ?? true);
        internal bool gone => destroyed || (transform.parent?.gameObject.gone ?? false);
        List<GameObject> children => Host.objects.Where(g => g.transform.parent == transform).ToList();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Awaken();
            return component;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Awaken();
        }

        // Awake, once, for the scripts of this object and its children that are now active.
        void Awaken()
        {
            if (!activeInHierarchy)
                return;
            foreach (var script in components.OfType<MonoBehaviour>().Where(s => !s.awoken).ToList())
            {
                script.awoken = true;
                Host.Send(script, "Awake");
            }
            children.ForEach(c => c.Awaken());
        }

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var copy = (GameObject)MemberwiseClone();
            map[this] = copy;
            Host.objects.Add(copy);
            copy.components = components.Select(c => c.Copy(copy, map)).ToList();
            children.ForEach(c => c.Copy(map));
            return copy;
        }

        public bool CompareTag(string value) => tag == value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var component = t.GetComponent<T>();
                if (component != null)
                    return component;
            }
            return default;
        }

        public static GameObject[] FindGameObjectsWithTag(string value) => Host.objects.Where(g => g.activeInHierarchy && g.tag == value).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public bool CompareTag(string value) => gameObject.CompareTag(value);
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy(GameObject owner, Dictionary<Object, Object> map)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            map[this] = copy;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add((this, methodName, Time.time + time));
        }
    }

    // Children follow their parent's position and z rotation.
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        float angle;

        float worldAngle => angle + (parent?.worldAngle ?? 0);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Turn(localPosition, parent.worldAngle);
            set => localPosition = parent == null ? value : Turn(value - parent.position, -parent.worldAngle);
        }

        public Vector3 up
        {
            get => Turn(new Vector3(0, 1, 0), worldAngle);
            set => angle = (float)(System.Math.Atan2(-value.x, value.y) * 180 / System.Math.PI) - (parent?.worldAngle ?? 0);
        }

        /// <summary>
        /// Only the z angle is used; Unity's Rotate turns about all three axes.
        /// </summary>
        public void Rotate(Vector3 eulers)
        {
            angle += eulers.z;
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double radians = degrees * System.Math.PI / 180;
            float cos = (float)System.Math.Cos(radians), sin = (float)System.Math.Sin(radians);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }
}
