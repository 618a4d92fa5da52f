// Stand-in for the NGUI interface kit: the widgets, tweeners and NGUITools members the game calls.
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
    public float alpha = 1f;
    public float fillAmount = 1f;
}

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UITexture : MonoBehaviour
{
    private Texture m_texture;

    public Material material = new Material();

    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

    /// <summary>The texture set on the widget, else its material's.</summary>
    public Texture mainTexture
    {
        get { return m_texture ?? material.mainTexture; }
        set { m_texture = value; }
    }
}

/// <summary>Plays a factor from 0 to 1 over duration.</summary>
public class UITweener : MonoBehaviour
{
    public float duration = 1f;

    private float m_factor;

    private bool m_playing;

    public virtual void ResetToBeginning()
    {
        m_factor = 0f;
    }

    public void PlayForward()
    {
        m_playing = true;
    }

    private void Update()
    {
        if (m_playing)
        {
            m_factor = Mathf.Min(1f, m_factor + Time.deltaTime / duration);
            m_playing = m_factor < 1f;
            OnUpdate(m_factor);
        }
    }

    protected virtual void OnUpdate(float _factor)
    {
    }
}

/// <summary>Moves localPosition to `to` from where it stood at ResetToBeginning.</summary>
public class TweenPosition : UITweener
{
    public Vector3 to;

    private Vector3 m_from;

    public override void ResetToBeginning()
    {
        base.ResetToBeginning();
        m_from = transform.localPosition;
    }

    protected override void OnUpdate(float _factor)
    {
        transform.localPosition = m_from + (to - m_from) * _factor;
    }
}

public class TweenColor : UITweener
{
}

public static class NGUITools
{
    /// <summary>Says which sound plays.</summary>
    public static void PlaySound(AudioClip clip, float volume, float pitch)
    {
        if (clip != null)
        {
            Debug.Log("sound " + clip.name);
        }
    }
}
