// Stand-in for the Unity engine, which is not rebuilt: the component, attribute and GUI members that
// src/Gesture.cs calls, and no more.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Names the component in the editor's menu; there is no editor here, so the name is not kept.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public class MonoBehaviour
    {
    }

    public class GameObject
    {
        public GameObject(string name)
        {
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            return new T();
        }
    }

    /// <summary>
    /// No renderer is rebuilt, so nothing reads the rectangle.
    /// </summary>
    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
        }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text)
        {
        }
    }
}
