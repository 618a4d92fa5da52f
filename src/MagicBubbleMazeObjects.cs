/*
 * On start, shows every star of a maze and one random bubble, with a further even chance of a
 * second random bubble, which may be the same one.
 */
using UnityEngine;

public class MagicBubbleMazeObjects : MonoBehaviour 
{
	[SerializeField]
	private GameObject[] m_stars;
	
	[SerializeField]
	private GameObject[] m_bubbles;

	// Use this for initialization
	void Start () 
	{
		for(int i = 0; i < m_stars.Length; i++)
		{
			m_stars[i].SetActive(true);
		}
		
		int index = UnityEngine.Random.Range(0, m_bubbles.Length);
		m_bubbles[index].SetActive(true);
		
		// The integer Range excludes the upper bound, so this returns 0 or 1.
		if(UnityEngine.Random.Range(0, 2) > 0)
		{
			index = UnityEngine.Random.Range(0, m_bubbles.Length);
			m_bubbles[index].SetActive(true);
		}
	}
}
