using UnityEngine;

/// <summary>
/// Covers the screen with a full-screen sprite between two states of a scene.
/// </summary>
public class SceneTransitionManager : MonoBehaviour
{
    public static SceneTransitionManager instance;

    [SerializeField]
    private SpriteAlphaController m_fade;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Fades the sprite in and, once it is full, out again, with no scene change.
    /// </summary>
    public void showFadeOnly()
    {
        m_fade.callOnFinishIncrease(m_fade.startDecrease);
        m_fade.startIncrease();
    }
}
