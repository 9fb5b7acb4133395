// Stand-in for the 2D Toolkit (tk2d) sprite and UI library: sprites, clipped sprites, animators and
// collections keep the values set on them (no drawing); tk2dUIItem delivers its press and click to the
// methods its builder names on its target, by SendMessage, as the toolkit's UI does.
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>A sprite collection asset; its data is what sprites draw from.</summary>
public class tk2dSpriteCollection : Object
{
    public tk2dSpriteCollectionData spriteCollection;
}

public class tk2dSpriteCollectionData : Object { }

public class tk2dSprite : MonoBehaviour
{
    [SerializeField] tk2dSpriteCollectionData collection;
    [SerializeField] string spriteName;
    [SerializeField] int id;
    [SerializeField] Color tint = Color.white;

    public int spriteId { get { return id; } set { id = value; } }
    /// <summary>The name last set (what the host's tree prints).</summary>
    public string CurrentSpriteName { get { return spriteName; } }
    public Color color { get { return tint; } set { tint = value; } }
    /// <summary>The sprite of that name in the present collection.</summary>
    public void SetSprite(string name) { spriteName = name; }
    public void SetSprite(tk2dSpriteCollectionData newCollection, string name) { collection = newCollection; spriteName = name; }
}

public class tk2dClippedSprite : tk2dSprite
{
    [SerializeField] Rect clip = new Rect(0f, 0f, 1f, 1f);
    public Rect ClipRect { get { return clip; } set { clip = value; } }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    [SerializeField] string clip;
    [SerializeField] bool playing;
    public void Play() { playing = true; }
    public void Play(string name) { clip = name; playing = true; }
    public bool IsPlaying(string name) { return playing && clip == name; }
}

/// <summary>A button: a press sends its down message, a click its click message (with the item) to the target.</summary>
public class tk2dUIItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    public GameObject sendMessageTarget;
    public string SendMessageOnDownMethodName = "";
    public string SendMessageOnUpMethodName = "";
    public string SendMessageOnClickMethodName = "";

    // Touches reach an item through its collider, so a disabled collider lets none through.
    bool Reachable { get { var c = GetComponent<Collider>(); return c == null || c.enabled; } }

    void Send(string method)
    {
        if (Reachable && sendMessageTarget != null && !string.IsNullOrEmpty(method))
            sendMessageTarget.SendMessage(method, this, SendMessageOptions.RequireReceiver);
    }
    public void OnPointerDown(PointerEventData eventData) { Send(SendMessageOnDownMethodName); }
    public void OnPointerUp(PointerEventData eventData) { Send(SendMessageOnUpMethodName); }
    public void OnPointerClick(PointerEventData eventData) { Send(SendMessageOnClickMethodName); }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    public float Value { get; set; }
    public float ContentLength { get; set; }
}

public class tk2dUIMask : MonoBehaviour
{
    public Vector2 size = new Vector2(1f, 1f);
    public void Build() { }
}
