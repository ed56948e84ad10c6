/*
 * Boss state that immediately jumps to a uniformly random entry of m_ariNextState; a null array
 * leaves the state unchanged.
 */
using UnityEngine;

public class NewAIState_Boss_RandomState : NewAIState
{
	public int[] m_ariNextState;
	
    private NewAI ai;

    void Awake()
    {
		ai = transform.parent.GetComponent<NewAI>();
	}

	public override void StartState()
	{
		if(null != m_ariNextState)
		{
			int index = Random.Range(0, m_ariNextState.Length);
			ai.ChangeState(m_ariNextState[index]);
		}
	}
}
