// Helpers of the host's scene builder: objects, buttons, blank art, prefab registration and the placeholder fill.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class StreetScene
{
    private static readonly Texture2D _blank = new Texture2D(64, 64);

    /// <summary>A new object at its parent's origin.</summary>
    private static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        if (parent != null)
        {
            go.transform.SetParent(parent);
            go.transform.localPosition = Vector3.zero;
        }
        return go;
    }

    private static Image Img(string name, Transform parent)
    {
        return Obj(name, parent).AddComponent<Image>();
    }

    /// <summary>A RectTransform as wide as the screen and this high.</summary>
    private static RectTransform Band(string name, Transform parent, float height)
    {
        RectTransform rect = (RectTransform)Obj(name, parent).transform;
        rect.sizeDelta = new Vector2(Screen.width, height);
        return rect;
    }

    /// <summary>A list row's height, as its list lays it out.</summary>
    private static LayoutElement Row(GameObject row, float height)
    {
        LayoutElement layout = row.AddComponent<LayoutElement>();
        layout.preferredHeight = height;
        return layout;
    }

    private static GameObject ImagePrefab(string name, Sprite sprite)
    {
        GameObject prefab = Obj(name, null, false);
        prefab.AddComponent<Image>().sprite = sprite;
        return prefab;
    }

    private static Text Label(Button button)
    {
        return Obj("Text", button.transform).AddComponent<Text>();
    }

    private static Button Btn(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    /// <summary>A button object carrying the component T, clicked through to the handler.</summary>
    private static T Tappable<T>(string name, Transform parent, Func<T, UnityAction> onClick) where T : Component
    {
        Button button = Btn(name, parent, null);
        T component = button.gameObject.AddComponent<T>();
        button.onClick.AddListener(onClick(component));
        return component;
    }

    /// <summary>Makes the object an asset; only a path that a script loads is given, the others are null.</summary>
    private static GameObject Register(string path, GameObject prefab)
    {
        FillTree(prefab.transform);
        UnityHost.RegisterPrefab(path, prefab);
        return prefab;
    }

    private static Sprite Art(string name)
    {
        Sprite sprite = Sprite.Create(_blank, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    private static Sprite[] Arts(IEnumerable<string> names)
    {
        return names.Select(Art).ToArray();
    }

    private static AudioClip[] Clips(Type sounds)
    {
        return Enum.GetNames(sounds).Select(n => AudioClip.Create(n, 1, 1, 44100, false)).ToArray();
    }

    /// <summary>Fills the blank parts of the game's components in the tree (slots and pigeon nodes are complete).</summary>
    private static void FillTree(Transform t)
    {
        foreach (MonoBehaviour script in t.GetComponents<MonoBehaviour>())
        {
            if (!IsEngine(script.GetType()) && !(script is StreetSlotElement) && !(script is PigeonNode))
            {
                Fill(script);
            }
        }
        for (int i = 0; i < t.childCount; i++)
        {
            FillTree(t.GetChild(i));
        }
    }

    /// <summary>
    /// Every null public field that only holds art or a panel gets a blank placeholder named after the field: a
    /// sprite, an inactive child object, or a child carrying that engine component; a null list becomes empty.
    /// </summary>
    private static void Fill(Component component)
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            if (field.GetValue(component) != null)
            {
                continue;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                field.SetValue(component, Activator.CreateInstance(type));
            }
            else if (type == typeof(Sprite))
            {
                field.SetValue(component, Art(field.Name));
            }
            else if (type == typeof(GameObject))
            {
                field.SetValue(component, Obj(field.Name, component.transform, false));
            }
            else if (typeof(Component).IsAssignableFrom(type) && IsEngine(type))
            {
                GameObject part = Obj(field.Name, component.transform);
                field.SetValue(component, typeof(Transform).IsAssignableFrom(type) ? part.transform : part.AddComponent(type));
            }
        }
    }

    private static bool IsEngine(Type type)
    {
        return type.Namespace != null && type.Namespace.StartsWith("UnityEngine");
    }
}
