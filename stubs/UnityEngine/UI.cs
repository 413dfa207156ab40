// Stand-in for Unity's UI and event types (UnityEngine.UI, UnityEngine.Events): the state the
// scripts read and write; nothing is drawn. Persistent listeners are what the editor would save.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        public sealed class PersistentCall
        {
            public Object target;
            public string method;
            public bool hasArgument;
            public int argument;
        }

        List<PersistentCall> persistent = new List<PersistentCall>();
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        /// <summary>A call as the inspector saves it: it is copied, and re-aimed, with its object.</summary>
        public void AddPersistentListener(Object target, string method) =>
            persistent.Add(new PersistentCall { target = target, method = method });
        /// <summary>
        /// Public here; in Unity persistent listeners are added by the inspector or the editor-only
        /// UnityEventTools, not by UnityEvent itself.
        /// </summary>
        public void AddPersistentListener(Object target, string method, int argument) =>
            persistent.Add(new PersistentCall { target = target, method = method, hasArgument = true, argument = argument });

        public void Invoke()
        {
            foreach (var call in persistent.ToArray())
            {
                if (!call.target) continue;
                var m = Engine.FindMethod(call.target.GetType(), call.method, call.hasArgument ? 1 : 0);
                if (m == null) Debug.LogError($"No method {call.method} on {call.target.GetType().Name}");
                else Engine.Invoke(m, call.target, call.hasArgument ? new object[] { call.argument } : null);
            }
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;

        /// <summary>
        /// Takes the whole texture's pixel size; Unity sizes from the sprite's own rect and pixels
        /// per unit.
        /// </summary>
        public void SetNativeSize()
        {
            if (sprite != null && transform is RectTransform rt)
                rt.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Outline : Behaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}
