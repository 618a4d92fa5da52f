using UnityEngine;

/// <summary>
/// Counts its label's text up from 0 to a target over m_duration, in whole numbers, then calls back
/// once.
/// </summary>
public class LabelIncrementDisplay : MonoBehaviour
{
    public delegate void finishDelegate();

    [SerializeField]
    private float m_duration = 1f;

    private UILabel m_label;

    private finishDelegate m_onFinish;

    private int m_target;

    private float m_time;

    private void Awake()
    {
        m_label = GetComponent<UILabel>();
    }

    public void startIncrement(int _target, finishDelegate _onFinish)
    {
        m_target = _target;
        m_onFinish = _onFinish;
        m_time = 0f;
        m_label.text = "0";
    }

    private void Update()
    {
        if (m_onFinish != null)
        {
            m_time += Time.deltaTime;
            int value = Mathf.FloorToInt(m_target * Mathf.Clamp(m_time / m_duration, 0f, 1f));
            m_label.text = value.ToString();
            if (value == m_target)
            {
                finishDelegate onFinish = m_onFinish;
                m_onFinish = null;
                onFinish();
            }
        }
    }
}
