/*
 * Shows end-screen rating stars: reset hides every star, then startStarAnimation shows the first
 * count of them without hiding the rest.
 */
using UnityEngine;

/// <summary>
/// The rating stars of the end screen.
/// </summary>
public class StarHandler : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_stars;

    public void reset()
    {
        for (int i = 0; i < m_stars.Length; i++)
        {
            m_stars[i].SetActive(false);
        }
    }

    public void startStarAnimation(int _count)
    {
        // A count above the array length shows all stars; zero or negative shows none.
        for (int i = 0; i < _count && i < m_stars.Length; i++)
        {
            m_stars[i].SetActive(true);
        }
    }
}
